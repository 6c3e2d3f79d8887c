using System.IO;
using UnityEngine;
using Xunit;

// the game engine's state is shared: tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game started through the example's own player, played with its commands.
public class CGame
{
	private readonly StringWriter _output = new StringWriter();
	private readonly CPlayer _player;

	public CGame(string a_strScene)
	{
		EngineLoop.Reset();
		_player = new CPlayer(_output);
		_player.Load(a_strScene);
	}

	// what these commands printed
	public string Do(params string[] a_commands)
	{
		// The writer keeps all output, so only the text past this offset belongs to these
		// commands.
		int iStart = _output.GetStringBuilder().Length;
		foreach (string strCommand in a_commands)
			_player.Execute(strCommand);
		return _output.ToString().Substring(iStart);
	}

	public string Screen()
	{
		return Do("screen");
	}

	public static CGUIManager GUIManager
	{
		// The manager is looked up on every call, so it is always the one in the scene loaded
		// last.
		get { return GameObject.Find("_GUI_manager").GetComponent<CGUIManager>(); }
	}
}
