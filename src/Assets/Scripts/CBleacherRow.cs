using UnityEngine;

public class CBleacherRow : MonoBehaviour
{
	public int m_iRow = 1;					//	Row number
	public float m_fSeatDepth = 1;			//	Depth of a BleacherRow 
	public float m_fFactor = 10;			//	How many steps between rows
	public bool m_bCanBeRed = true;			//	Last column is always green (exception for ! above)
	private bool _bIsVisibilityBlocked = true;
	private float _fDegrees;
	private float _fPreviousDegrees;
	private CGUIExercice6 _guiExercice6;
	public CDummy[] _Dummies;

	// Use this for initialization
	private void Start()
	{
		_guiExercice6 = GameObject.Find("_guiExercice6").GetComponent<CGUIExercice6>();
        GetComponent<Renderer>().materials[1].SetTextureOffset("_MainTex", new Vector2(m_iRow * 0.14f, 0));
        // Passing true includes inactive children. ManageDummies always reads the last entry, so
        // every row needs at least one CDummy child.
        _Dummies = GetComponentsInChildren<CDummy>(true);

        _fDegrees = _guiExercice6.GetInclinationDegrees();
		UpdateHeight();
	}

	// Update is called once per frame
	private void Update()
	{
		UpdateHeight();
		ManageDummies();
	}

	private void ManageDummies()
	{
		// The side view check comes first and overrides every other rule. The last dummy's gray
		// flag stands for the whole row, so the row is recolored only when it isn't in the wanted
		// state yet.
		if (_guiExercice6.GetActiveCamera() == 3)
		{
			//	Turn everybody GREEN during side view
			if (_Dummies[_Dummies.Length-1].IsGray() == false)
				for (int i = 0; i < _Dummies.Length; i++) 
					_Dummies[i].ResetColor();
		}
		else if (m_bCanBeRed == false)
		{
			//	Columns 2 through 6 in Exercise 1 & 2 are always GREEN
			if (_guiExercice6.IsCameraChanged() == true)	//	Do it only at the first frame
				if (_Dummies[_Dummies.Length-1].IsGray() == true)
					for (int i = 0; i < _Dummies.Length; i++) 
						_Dummies[i].ColorGreen();
		}
		else if (_bIsVisibilityBlocked == true)
		{
			//	In Exercise 3 alert the user if the visibility threshold is passed
			if (_fDegrees > _guiExercice6._fVisibilityThreshold || (_guiExercice6.IsCameraChanged() == true && _Dummies[_Dummies.Length-1].IsGray() == true))
			{
				for (int i = 0; i < _Dummies.Length; i++)
					_Dummies[i].ColorGreen();
				// This flag makes the row switch between green and red once per threshold crossing
				// rather than on every frame.
				_bIsVisibilityBlocked = false;
			}
		}
		else if (_fDegrees <= _guiExercice6._fVisibilityThreshold ||	//	Do it only at the first frame
			(_guiExercice6.IsCameraChanged() == true && _Dummies[_Dummies.Length-1].IsGray() == true))
		{
			for (int i = 0; i < _Dummies.Length; i++)
				_Dummies[i].ColorRed();
			_bIsVisibilityBlocked = true;
		}
	}

	private void UpdateHeight()
	{
		_fDegrees = _guiExercice6.GetInclinationDegrees();

		//	change in degress between last to updates
		float deltaDegrees = _fDegrees - _fPreviousDegrees;
		// Stored before the early return so the next frame compares against this value.
		_fPreviousDegrees = _fDegrees;
		//	no need to make the changes if last two didn't make any change
		if (deltaDegrees == 0)
		{
			if (_fDegrees == 0)
			{
				//	Pseudo stabilizer to instantly bring it to the base 0 (zero) (rendering)
				transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			}
			return ;
		}

		float deltaHeight;

		// Subtracting y here and adding it back gives newHeight = factor * row * depth *
		// tan(degrees). With 10, row 1, depth 1 at 45° this is 10.
		deltaHeight = m_fFactor * m_iRow * m_fSeatDepth * Mathf.Tan(_fDegrees * Mathf.PI / 180.0f) - transform.position.y;

		float newHeight = transform.position.y + deltaHeight;

		if (newHeight < 0)
			newHeight = 0;

		//	angle of 70° in radians
		float angle70 = 70 * Mathf.PI / 180.0f;
		//	calculate height of farest row
		float maxHeight = m_fFactor * m_iRow * m_fSeatDepth * angle70;
		if (newHeight > maxHeight)
			newHeight = maxHeight;

		//	apply height to row position
		transform.position = new Vector3(transform.position.x, newHeight, transform.position.z);
	}
}
