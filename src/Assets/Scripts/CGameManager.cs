using UnityEngine;
using UnityEngine.SceneManagement;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

/**
 * @file CGameManager.cs
 * @brief Gestion du jeu : chargement des niveaux, document PDF et envoi des réponses au serveur
 */

public class CGameManager : MonoBehaviour 
{
	//serveur des réponses
	[SerializeField]
	private string m_strServerUrl = "http://localhost:8080/";
	
	private void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	public void LoadLevel(string a_strLevel)
	{
		SceneManager.LoadScene(a_strLevel);
	}
	
	/**
	 * @brief Ecrit Partie2.pdf : le titre puis chaque réponse, les longues sur plusieurs lignes
	 **/
	public void CreatePDF(string[] a_strAnswers)
	{
		PdfDocument document = new PdfDocument();
		XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode);
		XFont font = new XFont("DejaVu Sans", 12, XFontStyle.Regular, options);
		XGraphics graphics = null;
		double dY = 0;
		
		void DrawLine(string a_strLine, XFont a_font)
		{
			if(graphics == null || dY > graphics.PageSize.Height - 50)
			{
				graphics = XGraphics.FromPdfPage(document.AddPage());
				dY = 50;
			}
			graphics.DrawString(a_strLine, a_font, XBrushes.Black, 50, dY, XStringFormats.TopLeft);
			dY += 1.3 * a_font.GetHeight();
		}
		
		DrawLine("Modernisation d'un stade", new XFont("DejaVu Sans", 20, XFontStyle.Bold, options));
		foreach(string strAnswer in a_strAnswers)
		{
			if(strAnswer == null)
				continue;
			dY += 10;
			foreach(string strParagraph in strAnswer.Split('\n'))
			{
				//couper au dernier espace qui tient dans la largeur de la page
				string strRest = strParagraph;
				do
				{
					int iLength = strRest.Length;
					while(iLength > 1 && graphics.MeasureString(strRest.Substring(0, iLength), font).Width > graphics.PageSize.Width - 100)
						iLength--;
					int iSpace = iLength < strRest.Length ? strRest.LastIndexOf(' ', iLength) : -1;
					if(iSpace > 0)
						iLength = iSpace;
					DrawLine(strRest.Substring(0, iLength), font);
					strRest = strRest.Substring(iLength).TrimStart();
				}
				while(strRest.Length > 0);
			}
		}
		document.Save("Partie2.pdf");
	}
	
	/**
	 * @brief Envoie chaque réponse au serveur, dans le champ "answer" suivi de son index
	 **/
	public void SendToServer(string[] a_strAnswers)
	{
		WWWForm form = new WWWForm();
		for(int i = 0; i < a_strAnswers.Length; i++)
		{
			if(a_strAnswers[i] != null)
				form.AddField("answer" + i, a_strAnswers[i]);
		}
		new WWW(m_strServerUrl, form);
	}
}
