using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UglyToad.PdfPig;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, played as a pupil plays it.
public class JobTests
{
	private const string Hint = "Entrer ici la justification";

	[Fact]
	public void StartShowsExercice1StartScreen()
	{
		CGame game = new CGame("Exercice1");
		string strScreen = game.Screen();
		Assert.Contains("Modernisation d'un stade", strScreen);
		Assert.Contains("button_continuer", strScreen);
		// Main is expected to return 1 for Exercice9, a scene that none of these jobs play.
		Assert.Equal(1, CPlayer.Main(new[] { "Exercice9" }));
	}

	[Fact]
	public void Exercice1RegistersAnswersAndLoadsExercice2()
	{
		CGame game = new CGame("Exercice1");
		game.Do("click button_continuer");
		Assert.True(GameObject.Find("Exercice1").GetComponent<AudioSource>().isPlaying);
		Assert.Contains("laissez moi passer", game.Screen());
		game.Do("click button_continuer");
		Assert.Contains("Mais d’après vous quel est mon problème ?", game.Screen());
		// With the field focused but nothing typed, button_valider is not on screen, so the click
		// finds no control.
		game.Do("click Entrer ici la réponse");
		Assert.Contains("no control", game.Do("click button_valider"));
		// Effacer brings back the hint, drawn in italics, as the field's text.
		game.Do("type Il est trop petit", "click button_effacer");
		Assert.Contains("\"<i>Entrer ici la réponse</i>\"", game.Screen());
		game.Do("click Entrer ici la réponse", "type Il ne voit pas le match", "click button_valider");
		Assert.Contains("Question 2/14", game.Screen());
		game.Do("click Entrer ici la réponse", "type Surélever les spectateurs", "click button_valider");
		// The wrong choice is kept as trial 1 and the right one as trial 2, prefixed with "Bonne
		// réponse".
		game.Do("click Les spectateurs se lèvent pour regarder le match.", "click button_valider");
		string strScreen = game.Screen();
		Assert.Contains("Et non...", strScreen);
		Assert.Contains("fatigante", strScreen);
		game.Do("click button_recommencer", "click Construire une tribune dont les rangées s'élèvent les unes derrière les autres.", "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		Assert.Contains("scene: Exercice2", game.Do("click button_continuer"));

		CGUIManager guiManager = CGame.GUIManager;
		// Arguments are exercise, question and trial, all counted from 1.
		Assert.Equal("Il ne voit pas le match", guiManager.GetAnswer(1, 1, 1));
		Assert.Equal("Surélever les spectateurs", guiManager.GetAnswer(1, 2, 1));
		Assert.Equal("Les spectateurs se lèvent pour regarder le match.", guiManager.GetAnswer(1, 3, 1));
		Assert.StartsWith("Bonne réponse : Construire une tribune", guiManager.GetAnswer(1, 3, 2));
		Assert.Contains("solution la plus pertinente", guiManager.GetQuestion(1, 3));
	}

	[Fact]
	public void Exercice2ChecksConstraintsThenPlacesStickers()
	{
		CGame game = new CGame("Exercice2");
		game.Do("click button_continuer", "click button_continuer");
		// The screen text has two spaces before the number here, so the search keeps them.
		Assert.Contains("Question  4/14", game.Screen());
		string[] right = { "Implantation près du stade", "Règles de construction locales", "Accueillir 700 spectateurs", "Sécurité et évacuation" };
		game.Do(right.Select(a_strLabel => "click " + a_strLabel).ToArray());
		game.Do("click Tribune en bois", "click button_valider");
		Assert.Contains("Elles ne sont pas les bonnes contraintes.", game.Screen());
		// Recommencer unmarks only the wrong pick, as RuleTests shows, so one more click gives the
		// five right constraints.
		game.Do("click button_recommencer", "click Visibilité du match", "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		game.Do("click button_continuer");
		Assert.Contains("Question  5/14", game.Screen());

		// A sticker lands somewhere else on a wrong constraint than on its own one, and valider
		// stays hidden while stickers are left.
		game.Do("drag Placer 65 sièges par rangée -> Visibilité du match");
		Assert.Contains("\"Placer 65 sièges par rangée\" (520, 810, 240, 120)", game.Screen());
		game.Do("drag Placer 65 sièges par rangée -> Accueillir 700 spectateurs");
		Assert.Contains("\"Placer 65 sièges par rangée\" (1080, 305, 240, 120)", game.Screen());
		Assert.DoesNotContain("button_valider", game.Screen());
		// Each sticker is paired with its own constraint; with the 65-seat one, this places ten.
		string[,] stickers =
		{
			{ "Choisir une zone libre assez grande", "Implantation près du stade" }, { "Voir la piste de course en ligne", "Implantation près du stade" },
			{ "Laisser 5 m jusqu'à la limite de propriété", "Règles de construction locales" }, { "Obtenir le permis de construire", "Règles de construction locales" },
			{ "Placer 11 rangées de sièges", "Accueillir 700 spectateurs" }, { "Prévoir 4 allées de 2 m", "Sécurité et évacuation" },
			{ "Installer des issues de secours", "Sécurité et évacuation" }, { "Incliner la tribune d'au moins 30°", "Visibilité du match" },
			{ "Protéger les spectateurs du soleil", "Visibilité du match" }
		};
		for (int i = 0; i < stickers.GetLength(0); i++)
			game.Do("drag " + stickers[i, 0] + " -> " + stickers[i, 1]);
		game.Do("click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		Assert.Contains("scene: Exercice3", game.Do("click button_continuer"));
	}

	[Fact]
	public void Exercice3AcceptsZone2AndLoadsExercice4()
	{
		CGame game = new CGame("Exercice3");
		game.Do("click button_continuer", "click Zone 1", "click button_valider");
		// The screen dump shows line breaks escaped, so the test looks for a backslash followed by
		// n.
		Assert.Contains("La zone 1 a été sélectionnée.\\nJustifier ce choix :", game.Screen());
		game.Do("click " + Hint, "type Elle est grande", "click button_valider");
		Assert.Contains("Eh non...", game.Screen());
		// every wrong zone, some twice, before the right one
		foreach (string strZone in new[] { "3", "4", "1", "3" })
			game.Do("click button_recommencer", "click Zone " + strZone, "click button_valider", "click " + Hint, "type Elle est grande", "click button_valider");
		game.Do("click button_recommencer", "click Zone 2", "click button_valider", "click " + Hint, "type Seul espace libre assez grand", "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		Assert.Contains("scene: Exercice4", game.Do("click button_continuer"));
		string[] answers = new string[20];
		// answers[0] holds the last answer to question 3.1, the zone justification.
		CGame.GUIManager.GetAnswers(ref answers);
		Assert.Equal("Seul espace libre assez grand", answers[0]);
		Assert.Contains("zone la plus appropriée", CGame.GUIManager.GetQuestion(3, 1));
	}

	[Fact]
	public void Exercice4AcceptsRealDimensionsAndLoadsExercice5()
	{
		CGame game = new CGame("Exercice4");
		game.Do("click button_continuer");
		// 30 x 200 = 6000 cm, which is the 60 m length typed first.
		AnswerDimensions(game, "60", "16", "30 x 200 = 6000 cm");
		Assert.Contains("BRAVO !", game.Screen());
		game.Do("click button_continuer");
		string strScreen = game.Screen();
		Assert.Contains("Question  8/14", strScreen);
		Assert.Contains("Règle de construction", strScreen);
		// A width of 16 minus the 5 m kept to the property line leaves 11.
		AnswerDimensions(game, "60", "11", "16 - 5 = 11");
		Assert.Contains("BRAVO !", game.Screen());
		Assert.Contains("scene: Exercice5", game.Do("click button_continuer"));
		Assert.Equal("30 x 200 = 6000 cm", CGame.GUIManager.GetAnswer(4, 1, 1));
		Assert.Equal("16 - 5 = 11", CGame.GUIManager.GetAnswer(4, 2, 1));
	}

	// length and width, then the justification
	public static void AnswerDimensions(CGame a_game, string a_strLength, string a_strWidth, string a_strJustification)
	{
		// Screen pixels of the length field, then the width field.
		a_game.Do("click 1660 1010", "type " + a_strLength, "click 1660 1116", "type " + a_strWidth, "click button_valider");
		a_game.Do("click " + Hint, "type " + a_strJustification, "click button_valider");
	}

	[Fact]
	public void Exercice5RegistersEachAnswerAndLoadsConclusion()
	{
		// 52 m at 0.8 m a seat gives 65 seats a row; 11 rows of 65 give 715, at least 700, so VRAI
		// is right.
		CGame game = PlayExercice5("52 : 0,8 = 65");
		Assert.Contains("scene: Conclusion", game.Do("click button_continuer"));
		CGUIManager guiManager = CGame.GUIManager;
		Assert.Contains("80 cm", guiManager.GetQuestion(5, 1));
		Assert.Equal("52 : 0,8 = 65", guiManager.GetAnswer(5, 1, 1));
		Assert.Contains("rangées", guiManager.GetQuestion(5, 2));
		Assert.Equal("11 : 1 = 11", guiManager.GetAnswer(5, 2, 1));
		Assert.Equal("11 x 65 = 715", guiManager.GetAnswer(5, 3, 1));
	}

	// seats, rows and capacity answered right, up to the last continuer
	private static CGame PlayExercice5(string a_strSeatsJustification)
	{
		CGame game = new CGame("Exercice5");
		game.Do("click button_continuer");
		Assert.Contains("Règles de sécurité", game.Screen());
		game.Do("click Règle de Sécurité");
		Assert.DoesNotContain("Règles de sécurité", game.Screen());
		// The first texture drawn is taken as the screenshot; the Camera button hides it, and a
		// second click brings it back.
		string strScreenshot = game.Screen().Split('\n').First(a_strLine => a_strLine.StartsWith("DrawTexture"));
		game.Do("click Camera");
		Assert.DoesNotContain(strScreenshot, game.Screen());
		game.Do("click Camera");
		Assert.Contains(strScreenshot, game.Screen());
		// The seat field and the justification field sit 10 pixels apart.
		game.Do("click 1545 1040", "type 65", "click button_valider");
		Assert.Contains("\"<i>" + Hint + "</i>\"", game.Screen());
		game.Do("click 1545 1030", "type " + a_strSeatsJustification, "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		game.Do("click button_continuer", "click 1545 1040", "type 11", "click button_valider", "click 1545 1030", "type 11 : 1 = 11", "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		game.Do("click button_continuer");
		Assert.Contains("La tribune peut accueillir un minimum de 700 spectateurs.", game.Screen());
		game.Do("click VRAI", "click button_valider", "click " + Hint, "type 11 x 65 = 715", "click button_valider");
		Assert.Contains("BRAVO !", game.Screen());
		return game;
	}

	[Fact]
	public void Exercice6RaisesRowsAndRegistersAngles()
	{
		CGame game = new CGame("Exercice6");
		// Five frames pass before the scene is read, so the rows have moved by then.
		game.Do("click button_continuer", "click 1820 215", "frames 5");
		Assert.Contains("\"50°\"", game.Screen());
		string strScene = game.Do("scene");
		Assert.True(RowHeight(strScene, 2) > RowHeight(strScene, 1) && RowHeight(strScene, 1) > 0);
		Assert.Contains("Spectateur 1.1 (1, 0, 1) RGBA(0.000, 1.000, 0.000, 1.000)", strScene);
		game.Do("click button_valider", "click " + Hint, "type Tous voient la ligne de touche", "click button_valider");
		Assert.Contains("BONNE RÉPONSE !", game.Screen());
		game.Do("click button_continuer");
		// The angle and the justification are kept as one answer, split by a bar.
		Assert.Equal("50|Tous voient la ligne de touche", CGame.GUIManager.GetAnswer(6, 1, 1));
		Assert.Contains("Question 13/14", game.Screen());
		game.Do("click 1820 215", "click button_valider", "click " + Hint, "type Trop raide", "click button_effacer");
		game.Do("click 1820 287", "click button_valider", "click " + Hint, "type Règles de sécurité", "click button_valider");
		Assert.Contains("scene: Conclusion", game.Do("click button_continuer"));
		Assert.Equal("45|Règles de sécurité", CGame.GUIManager.GetAnswer(6, 2, 1));
	}

	public static float RowHeight(string a_strScene, int a_iRow)
	{
		// Takes the second coordinate of "Rangée N (x, y, ...": "Rangée 2 (0, 1.5, 2)" gives 1.5.
		// The invariant culture reads the point as a decimal mark.
		return float.Parse(Regex.Match(a_strScene, "Rangée " + a_iRow + " \\([^,]*, ([^,]*),").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ConclusionPrintsTheAnswersToPartie2Pdf()
	{
		// Eight copies make a justification long enough to wrap.
		string strLong = string.Concat(Enumerable.Repeat("La tribune mesure 52 m sans les allées et chaque siège 0,8 m. ", 8));
		string strFolder = Directory.CreateTempSubdirectory().FullName;
		string strPrevious = Directory.GetCurrentDirectory();
		// Partie2.pdf is written to the current directory; the finally block puts the old one back
		// for the other tests.
		Directory.SetCurrentDirectory(strFolder);
		try
		{
			CGame game = PlayExercice5(strLong);
			game.Do("click button_continuer", "click button_imprimer");
			using (PdfDocument document = PdfDocument.Open(Path.Combine(strFolder, "Partie2.pdf")))
			{
				string strText = string.Concat(document.GetPages().Select(a_page => a_page.Text));
				foreach (string strAnswer in new[] { "Modernisation d'un stade", strLong, "11 : 1 = 11", "11 x 65 = 715" })
					Assert.Contains(strAnswer.Replace(" ", string.Empty), strText.Replace(" ", string.Empty));
			}
		}
		finally
		{
			Directory.SetCurrentDirectory(strPrevious);
		}
	}

	[Fact]
	public void PrintOnlyGoodAnswersSendsTheLastAnswersToTheServer()
	{
		new CGame("Exercice3");
		// Port 0 makes the system pick a free port, which is read and then handed to the
		// HttpListener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int iPort = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
		listener.Start();
		CGameManager gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
		// Sets the manager's server address to this listener.
		JsonUtility.FromJsonOverwrite("{\"m_strServerUrl\":\"http://127.0.0.1:" + iPort + "/\"}", gameManager);
		CTextCaptureManager capture = new CTextCaptureManager(ref gameManager);
		string strQuestion = "Quelle zone ?", strFirst = "zone 4", strLast = "<size=38>zone 2</size> ";
		capture.RegisterQuestion(2, 0, ref strQuestion);
		capture.RegisterAnswer(2, 0, ref strFirst);
		capture.RegisterAnswer(2, 0, ref strLast);
		// Only the last answer is sent, as answer0: the size tags and the outer spaces are gone,
		// and the form encoding turns the inner space into +.
		capture.PrintOnlyGoodAnswers();
		System.Threading.Tasks.Task<HttpListenerContext> request = listener.GetContextAsync();
		// The post runs in the background, so the request is awaited, for at most ten seconds.
		Assert.True(request.Wait(10000));
		string strBody = new StreamReader(request.Result.Request.InputStream).ReadToEnd();
		request.Result.Response.Close();
		listener.Stop();
		Assert.Equal("answer0=zone+2", strBody);
	}
}
