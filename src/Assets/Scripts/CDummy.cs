/*
 * Paints this object's material green, red or a per-instance dark gray, and records which color it
 * shows so callers can query it.
 */
using UnityEngine;

public class CDummy : MonoBehaviour
{
	private Color _baseColor;
	private bool _bIsGray;
	private bool _bIsGreen;

	public bool IsGray(){return _bIsGray;}
	public bool IsGreen(){return _bIsGreen;}

	void Start()
	{
		float fGray = Random.Range(0.04f, 0.4f);
		_baseColor = new Color(fGray, fGray, fGray);
		// Starts green, yet both flags stay false, so IsGray and IsGreen both report false until a
		// color method runs.
		GetComponent<Renderer>().material.SetColor("_Color", Color.green);
	}
	
	public void ColorRed()
	{
		GetComponent<Renderer>().material.SetColor("_Color", Color.red);
		_bIsGray = false;
		_bIsGreen = false;
	}
	
	public void ColorGreen()
	{
		GetComponent<Renderer>().material.SetColor("_Color", Color.green);
		_bIsGray = false;
		_bIsGreen = true;
	}
	
	public void ResetColor()
	{
		GetComponent<Renderer>().material.SetColor("_Color", _baseColor);
		_bIsGray = true;
		_bIsGreen = false;
	}
}
