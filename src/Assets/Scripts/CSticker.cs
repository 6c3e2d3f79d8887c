using UnityEngine;

[System.Serializable]
public class CSticker
{
	[SerializeField]
	private int _iIndex;
	[SerializeField]
	private string _strLabel = string.Empty;
	private Rect _rPosition;
	private Rect _rCorrectPosition = new Rect(0, 0, 240, 120);
	[SerializeField]
	private Rect _rDefaultPosition;
	[SerializeField]
	private int _iCategory;
	private bool _bIsAssigned;
	private bool _bIsClicked = false;
	private bool _bIsDragging = false;
	[SerializeField]
	private bool _bIsCorrect;
	private bool _bIsMarked;
	private Event _event;

	//	returns if user is marked this category
	public bool IsMarked(){return _bIsMarked;}
	//	marks/unmarks the current sticker
	public void SetMark(bool a_bValue){_bIsMarked = a_bValue;}
	//	this sticker is a correct answer
	public bool IsCorrect(){return _bIsCorrect;}
	//	the sticker belongs to this category
	public int GetCategory(){return _iCategory;}
	//	the answer is correct and user has marked it
	public bool IsMarkedAndCorrect(){return (_bIsCorrect && _bIsMarked);}
	//	true if sticker has been assigned
	public bool IsAssigned(){return _bIsAssigned;}
	//	true if the left mouse button is down
	public bool IsClicked(){return _bIsClicked;}
	public void SetClicking(bool a_bValue){_bIsClicked = a_bValue;}
	//	true if the mouse is moving this sticker
	public bool IsDragging(){return _bIsDragging;}
	public void SetDragging(bool a_bValue){_bIsDragging = a_bValue;}

	public void SetPosition(float a_fX, float a_fY)
	{
		_rPosition.x = a_fX;
		_rPosition.y = a_fY;
	}

	public void AssignToCategory(int a_iIndex, Rect a_rTitle)
	{
		_rCorrectPosition.x = a_rTitle.x;
		_rCorrectPosition.y = 5 + a_iIndex * 125 + a_rTitle.yMax;
		_rPosition = _rCorrectPosition;
		_bIsAssigned = true;
	}

	public void RenderForSelection()
	{
		if (GUI.Button(_rCorrectPosition, _strLabel, (_bIsMarked == true ? "sticker_marked" : "sticker_unmarked")))
			_bIsMarked = (_bIsMarked == true ? false : true);
	}

	public void Render()
	{
		if (_bIsAssigned == false)
		{
			_event = Event.current;
			//	check if mouse is over this sticker
			if (_rPosition.Contains(_event.mousePosition))
			{
				//	check if user clicks on it
				if (Event.current.type == EventType.MouseDown)
					_bIsClicked = true;
			}
			else
				_bIsClicked = false;
			//	move this sticker if dragging
			if (_bIsClicked && _bIsDragging)
			{
				_rPosition.x = _event.mousePosition.x - 120;
				_rPosition.y = _event.mousePosition.y - 60;
			}
		}

		GUI.Label(_rPosition, _strLabel, (_bIsDragging == true ? "sticker_ghost" : "sticker_unmarked"));
	}

	public void ResetPosition(){_rPosition = _rDefaultPosition;}
}
