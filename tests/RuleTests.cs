using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void ConstraintValidationAndRecommencerUnmarking()
	{
		CGame game = new CGame("Exercice2");
		game.Do("click button_continuer", "click button_continuer");
		// Three of the five right constraints are not enough.
		game.Do("click Implantation près du stade", "click Règles de construction locales", "click Accueillir 700 spectateurs", "click button_valider");
		Assert.Contains("Il manque des contraintes.", game.Screen());
		game.Do("click button_recommencer", "click Tribune en bois", "click Sécurité et évacuation", "click Toit au-dessus de la tribune", "click button_valider");
		Assert.Contains("Vous avez sélectionné trop de contraintes.", game.Screen());
		game.Do("click button_recommencer");
		Assert.Equal(new[] { "Implantation près du stade" }, Marked(game.Screen()));
		game.Do("click Règles de construction locales", "click Accueillir 700 spectateurs", "click Sécurité et évacuation", "click Sièges aux couleurs du club", "click button_valider");
		Assert.Contains("Elles ne sont pas les bonnes contraintes.", game.Screen());
		game.Do("click button_recommencer");
		Assert.Equal(new[] { "Implantation près du stade", "Règles de construction locales", "Accueillir 700 spectateurs", "Sécurité et évacuation" }, Marked(game.Screen()));
	}

	private static string[] Marked(string a_strScreen)
	{
		// The label is the text between the first pair of quotes on each marked category button
		// line.
		return a_strScreen.Split('\n').Where(a_strLine => a_strLine.StartsWith("Button category_marked")).Select(a_strLine => a_strLine.Split('"')[1]).ToArray();
	}

	[Fact]
	public void Exercice4RefusesWrongDimensions()
	{
		CGame game = new CGame("Exercice4");
		game.Do("click button_continuer");
		// Length and width swapped are refused, but the justification is still kept as trial 1.
		JobTests.AnswerDimensions(game, "16", "60", "longueur et largeur");
		Assert.Contains("Eh non...", game.Screen());
		game.Do("click button_recommencer");
		Assert.Equal("longueur et largeur", CGame.GUIManager.GetAnswer(4, 1, 1));
		Assert.Contains("Question  7/14", game.Screen());
		// The first question accepts 60 by 16; the second needs the width after the building rule,
		// so 16 is refused.
		JobTests.AnswerDimensions(game, "60", "16", "à l'échelle");
		game.Do("click button_continuer");
		JobTests.AnswerDimensions(game, "60", "16", "sans la règle");
		Assert.Contains("Eh non...", game.Screen());
		Assert.Contains("button_recommencer", game.Screen());
	}

	[Fact]
	public void Exercice6SpectatorsFollowTheThresholdAndTheCameras()
	{
		CGame game = new CGame("Exercice6");
		game.Do("click button_continuer", "click 1820 215");
		Assert.Contains("Spectateur 1.1 (1, 0, 1) RGBA(0.000, 1.000, 0.000, 1.000)", game.Do("scene"));
		// At 30°, row 4 is drawn red and row 5 green.
		game.Do("click 1820 315");
		Assert.Contains("\"30°\"", game.Screen());
		string strScene = game.Do("scene");
		Assert.Contains("Spectateur 4.3 (3, 0, 4) RGBA(1.000, 0.000, 0.000, 1.000)", strScene);
		Assert.Contains("Spectateur 5.3 (3, 0, 5) RGBA(0.000, 1.000, 0.000, 1.000)", strScene);

		string[] enabled = new string[4];
		// Each click enables the next camera alone; the four clicks go round every view once.
		for (int i = 0; i < 4; i++)
		{
			game.Do("click Camera");
			Camera[] cameras = Object.FindObjectsOfType<Camera>();
			enabled[i] = string.Join(",", cameras.Where(a_camera => a_camera.enabled).Select(a_camera => a_camera.gameObject.name));
			if (i == 1)
				Assert.All(Object.FindObjectsOfType<CDummy>(), a_dummy => Assert.True(a_dummy.IsGray()));
		}
		Assert.Equal(new[] { "Vue du terrain", "Vue de côté", "Vue d'ensemble", "Vue des tribunes" }, enabled);
		Assert.All(Object.FindObjectsOfType<CDummy>(), a_dummy => Assert.False(a_dummy.IsGray()));
	}

	[Fact]
	public void BleacherRowsStopAtTheirCapAndComeBackToTheGround()
	{
		CGame game = new CGame("Exercice6");
		game.Do("click button_continuer", "click 1820 165");
		string strStraight = game.Do("scene");
		// the slider's bottom click is 0.2°: the rows all but touch the ground
		game.Do("click 1820 464");
		string strGround = game.Do("scene");
		// Reaching an angle in steps must leave the rows where a single click puts them.
		game.Do("click 1820 215", "click 1820 165");
		string strInSteps = game.Do("scene");
		// under the cap too: 50° straight, then 25° and 50°
		game.Do("click 1820 464", "click 1820 215");
		string strStraightUnderCap = game.Do("scene");
		game.Do("click 1820 464", "click 1820 340", "click 1820 215");
		string strInStepsUnderCap = game.Do("scene");
		for (int iRow = 1; iRow <= 5; iRow++)
		{
			Assert.Equal(0, JobTests.RowHeight(strGround, iRow), 0.2);
			Assert.Equal(JobTests.RowHeight(strStraight, iRow), JobTests.RowHeight(strInSteps, iRow));
			Assert.Equal(JobTests.RowHeight(strStraightUnderCap, iRow), JobTests.RowHeight(strInStepsUnderCap, iRow), 0.01);
			// Row heights grow in steps of equal size: row n sits at n times the height of row 1.
			Assert.Equal(iRow * JobTests.RowHeight(strStraight, 1), JobTests.RowHeight(strStraight, iRow), 0.01);
		}
	}

	[Fact]
	public void AnswersKeepEveryTrialAndGiveBackTheLast()
	{
		new CGame("Exercice1");
		CGUIManager guiManager = CGame.GUIManager;
		string strQuestion = "Quelle longueur ?", strFirst = "30", strSecond = "60", strOther = "<size=38>zone 2</size> \r";
		guiManager.RegisterQuestion(4, 1, ref strQuestion);
		guiManager.RegisterAnswer(4, 1, ref strFirst);
		guiManager.RegisterAnswer(4, 1, ref strSecond);
		guiManager.RegisterQuestion(3, 1, ref strQuestion);
		guiManager.RegisterAnswer(3, 1, ref strOther);
		Assert.Equal("30", guiManager.GetAnswer(4, 1, 1));
		Assert.Equal("60", guiManager.GetAnswer(4, 1, 2));
		Assert.Equal("Quelle longueur ?", guiManager.GetQuestion(4, 1));
		string[] answers = new string[20];
		guiManager.GetAnswers(ref answers);
		// GetAnswers gives the last trial of each question, with tags and surrounding whitespace
		// stripped; a slot with no answer stays null.
		Assert.Equal(new[] { "zone 2", "60", null }, answers.Take(3));

		guiManager.SaveAllAnswers();
		// The saved text sits in private fields, so it is read through reflection.
		object capture = typeof(CGUIManager).GetField("_TextCapture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(guiManager);
		string strSaved = (string)capture.GetType().GetField("_strAllAnswers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(capture);
		// The saved text lists every trial, numbered from 0.
		Assert.Contains("Réponse 0 : 30", strSaved);
		Assert.Contains("Réponse 1 : 60", strSaved);
		Assert.DoesNotContain("empty", strSaved);
	}
}
