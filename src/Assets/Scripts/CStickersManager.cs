/*
 * Keeps two inspector-assigned arrays, category stickers and word stickers, and offers counting,
 * marking, rendering and drag-and-drop assignment over them. Two mode flags decide whether each
 * array renders in its selection form or its normal form. ManageStickerDragging reads
 * Event.current, so it is meant to run while Unity is processing GUI events. It sets
 * _bIsDraggingSticker, and RenderCategoryStickers passes that flag on to each category so
 * categories can react while a word is being dragged. A drop is accepted only onto the matching
 * category, which then hands out its next assignment slot.
 */
using UnityEngine;

public class CStickersManager : MonoBehaviour
{
 
    /// <summary>
    /// Defaults to false, so RenderStickers uses the normal Render until
    /// SetStickerSelectionMode(true) is called.
    /// </summary>
    bool _bIsStickerSelectionModeOn;
    /// <summary>
    /// Starts true, so at first every category sticker renders through RenderForSelection.
    /// </summary>
    bool _bIsCategorySelectionModeOn = true;
    
    // i parametri di punteggio
    int _iNumberOfCorrectCategories = 5;
    [SerializeField]
    CCategorySticker[] _categoryStickers; // tutte le categorie 
    [SerializeField]
    CSticker[] _Stickers; // tutti gli sticker (=parole) da assegnare a categorie

    /// <summary>
    /// Set on a MouseDrag of the clicked sticker and cleared when that drag ends with a MouseUp.
    /// </summary>
    bool _bIsDraggingSticker;

	void Awake () 
    {
        // Keeps this object alive across scene loads, so marks and assignments survive a scene
        // change.
        DontDestroyOnLoad(this);
	}
	

    #region public Functions

    public void SetCategorySelectionMode(bool a_bValue)
    {
        _bIsCategorySelectionModeOn = a_bValue;
    }
    
    public int GetNumberOfMarkedCategoryStickers()
    {
        int numberOfMarkedCategoryStickers = 0;

        for (int i = 0; i < _categoryStickers.Length; i++)
        {
            if (_categoryStickers[i].IsMarked())
                numberOfMarkedCategoryStickers++;
        }

        return numberOfMarkedCategoryStickers;
    }

    public int GetNumberOfCorrectCategoryStickers()
    {
        int numberOfCorrectCategoryStickers = 0;

        for (int i = 0; i < _categoryStickers.Length; i++)
        {
            if (_categoryStickers[i].IsMarkedAndCorrect())
                numberOfCorrectCategoryStickers++;
        }

        return numberOfCorrectCategoryStickers;
    }

    public void UnMarkInCorrectCategoryStickers()
    {
        for (int i = 0; i < _categoryStickers.Length; i++)
        {
            // Only stickers that are both marked and incorrect lose their mark; correct marks and
            // unmarked stickers stay as they are.
            if (_categoryStickers[i].IsMarked() && !_categoryStickers[i].IsCorrect())
                _categoryStickers[i].SetMark(false);
        }
    }

    public void UnMarkAllButFirstCorrectCategoryStickers()
    {
        // Index 0 is marked whatever its correctness and every other entry is unmarked, so the
        // array must not be empty.
        _categoryStickers[0].SetMark(true);

        for (int i = 1; i < _categoryStickers.Length; i++)
        {
            _categoryStickers[i].SetMark(false);
        }
    }

    public void MarkOnlyCorrectCategoryStickers()
    {
        for (int i = 0; i < _categoryStickers.Length; i++)
        {
            // Afterwards the mark equals the correctness exactly, whatever it was before.
            _categoryStickers[i].SetMark(_categoryStickers[i].IsCorrect());
        }
    }
  
    public void RenderCategoryStickers()
    {
        int numberOfStickers;
        // Example: with 8 category stickers and the mode on, all 8 use RenderForSelection; with
        // the mode off, stickers 0 to 4 use Render.
        if (_bIsCategorySelectionModeOn)
        {
            numberOfStickers = _categoryStickers.Length;
        }
        else
        {
            numberOfStickers = _iNumberOfCorrectCategories;
        }


        for (int i = 0; i < numberOfStickers; i++)
        {
            if (_bIsCategorySelectionModeOn)
            {
                _categoryStickers[i].RenderForSelection();
            }
            else
            {
                _categoryStickers[i].Render(_bIsDraggingSticker);
            }
        }
    }
   
    public void SetStickerSelectionMode(bool a_bValue)
    {
        _bIsStickerSelectionModeOn = a_bValue;
    }

    public int GetNumberOfMarkedStickers()
    {
        int numberOfMarkedStickers = 0;

        for (int i = 0; i < _Stickers.Length; i++)
        {
            if (_Stickers[i].IsMarked())
                numberOfMarkedStickers++;
        }

        return numberOfMarkedStickers;
    }

    public int GetNumberOfCorrectStickers()
    {
        int numberOfCorrectStickers = 0;

        for (int i = 0; i < _Stickers.Length; i++)
        {
            if (_Stickers[i].IsMarkedAndCorrect())
                numberOfCorrectStickers++;
        }

        return numberOfCorrectStickers;
    }

    public void UnMarkInCorrectStickers()
    {
        for (int i = 0; i < _Stickers.Length;i++)
        {
            if (_Stickers[i].IsMarked() && !_Stickers[i].IsCorrect())
                _Stickers[i].SetMark(false);
        }
    }

    public void UnMarkAllButFirstCorrectStickers()
    {
        _Stickers[0].SetMark(true);
        
        for (int i = 1; i < _Stickers.Length; i++)
        {
            _Stickers[i].SetMark(false);
        }

    }

    public void MarkOnlyCorrectStickers()
    {
        for (int i = 0; i < _Stickers.Length; i++)
        {
            _Stickers[i].SetMark(_Stickers[i].IsCorrect());
        }
    }

    public bool AreAllStickersAssigned()
    {
        for (int i = 0; i < _Stickers.Length; i++)
        {
            // Returns true for an empty array, since no sticker can fail the check.
            if (!_Stickers[i].IsAssigned())
                return false;
        }
        return true;
    }

    public void RenderStickers()
    {
        for (int i = 0; i < _Stickers.Length; i++)
        {
            if (_bIsStickerSelectionModeOn)
            {
                _Stickers[i].RenderForSelection();
            }
            else
            {
                _Stickers[i].Render();
            }
        }
    }

    public void ManageStickerDragging()
    {
        CSticker currentlyClickedSticker = null;

        // If more than one sticker reports a click, the last one in the array is handled.
        for (int i = 0; i < _Stickers.Length; i++)
        {
            if(_Stickers[i].IsClicked())
                currentlyClickedSticker = _Stickers[i];
        }

        if (currentlyClickedSticker != null)
        {
            if (currentlyClickedSticker.IsClicked())
            {
                if (Event.current.type == EventType.MouseDrag)
                {
                    currentlyClickedSticker.SetDragging(true);
                    _bIsDraggingSticker = true;
                }

                // On release, a sticker that was dragged is either assigned or sent back; one that
                // was only clicked just loses its clicking state.
                if (Event.current.type == EventType.MouseUp)
                {
                    if (currentlyClickedSticker.IsDragging())
                    {
                        CCategorySticker highlightedCategorySticker = null;

                        // If several categories are ready to assign, the last one in the array
                        // receives the drop.
                        for (int j = 0; j < _categoryStickers.Length; j++)
                        {
                            if (_categoryStickers[j].IsReadyToAssign())
                            {
                                highlightedCategorySticker = _categoryStickers[j];
                            }
                        }
                        if (highlightedCategorySticker != null)
                        {
                            // The drop is accepted only when the word's category number equals the
                            // category's index; the word takes the category's current assignment
                            // slot and the slot is advanced for the next accepted word.
                            if (currentlyClickedSticker.GetCategory() == highlightedCategorySticker.GetIndex())
                            {
                                currentlyClickedSticker.AssignToCategory(highlightedCategorySticker.GetAssignmentIndex(), highlightedCategorySticker.GetTitlePosition());
                                highlightedCategorySticker.IncreaseAssignmentIndex();
                            }
                            else
                            {
                                // A drop on the wrong category sends the word back to its starting
                                // position.
                                currentlyClickedSticker.ResetPosition();
                            }
                        }
                        else
                        {
                            currentlyClickedSticker.ResetPosition();
                        }
                        currentlyClickedSticker.SetDragging(false);
                        _bIsDraggingSticker = false;
                    }
                    // Cleared on every mouse-up, whether or not a drag happened.
                    currentlyClickedSticker.SetClicking(false);
                }
            }

        
        }
    }

    public void ResetStickerPositions()
    {
        for(int s=0; s<_Stickers.Length;s++)
        {
            _Stickers[s].ResetPosition();
        }
    }

    public void SetStickersGoodPosition()
    {
        int stickerType;

        for (int s = 0; s < _Stickers.Length; s++)
        {
            // The sticker's category number is used directly as an index into _categoryStickers,
            // so it must lie within that array.
            stickerType = _Stickers[s].GetCategory();
            _Stickers[s].AssignToCategory(  _categoryStickers[stickerType].GetAssignmentIndex(),  _categoryStickers[stickerType].GetTitlePosition());
            // Each placement advances that category's slot, so calling this again continues from
            // the slots already used.
            _categoryStickers[_Stickers[s].GetCategory()].IncreaseAssignmentIndex();
        }
    }
    #endregion
}
