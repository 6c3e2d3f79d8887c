/*
 * Stores the text of questions and up to ten answer attempts per question, for six exercises of
 * five questions, in fixed arrays where the string "empty" marks an unused slot. RegisterAnswer
 * writes into the next slot, which is found by counting the slots that are not "empty", so the
 * filled slot with the highest index is treated as the latest answer. PrintOnlyGoodAnswers,
 * CreatePDF and GetAnswers gather the latest answer of each answered question, stripped by
 * FixCharacters, in exercise-then-question order. The first two hand those answers to the game
 * manager, the third writes them into a caller array. SaveAllAnswers builds a readable report of
 * every stored attempt in _strAllAnswers.
 */
using UnityEngine;

internal enum StickerSelectionValidation
{
    None,
    LessSelected,
    MuchSelected,
    Incorrect,
    Correct
}

public class CTextCaptureManager
{
    /// <summary>
    /// Indexed [exercise, question], 6 by 5.
    /// </summary>
    string[,] _strQuestions;
    int _iNumberOfExercises = 6;
    int _iQuestionsInExercise = 5;
    int _iMaxTrialAnswerPerQuestion = 10;
    /// <summary>
    /// Indexed [exercise, question, trial], 6 by 5 by 10.
    /// </summary>
    string[,, ] _strAnswers;

    /// <summary>
    /// SaveAllAnswers appends to this on each call and nothing shown resets it, so repeated calls
    /// repeat the report.
    /// </summary>
    string _strAllAnswers = "R E P O N S E S : \n\n";

    CGameManager _gameManager;
    
    /// <summary>
    /// Every slot is filled with "empty" because GetNumberOfAnswers and SaveAllAnswers treat that
    /// string as "no value".
    /// </summary>
    public CTextCaptureManager( ref CGameManager a_rGameManager )
    {
        _strQuestions = new string[ _iNumberOfExercises , _iQuestionsInExercise ];
        _strAnswers = new string[_iNumberOfExercises, _iQuestionsInExercise, _iMaxTrialAnswerPerQuestion];

        _gameManager = a_rGameManager;

        for (int exercise = 0; exercise < _iNumberOfExercises; exercise++) 
        {
            for (int question = 0; question < _iQuestionsInExercise; question++)
            {
                _strQuestions[exercise, question] = "empty";

                for (int trial = 0; trial < _iMaxTrialAnswerPerQuestion; trial++)
                    _strAnswers[exercise, question, trial] = "empty";
            }
        }
    }

    public void RegisterQuestion(  int a_iExercise,  int a_iQuestion,ref string a_rstrQuestion )
    {
        _strQuestions[ a_iExercise, a_iQuestion] = a_rstrQuestion;
    }

    public void RegisterAnswer( int a_iExercise,  int a_iToQuestion, ref string a_rstrAnswer )
    {
        int numberOfAnswers = GetNumberOfAnswers( a_iExercise, a_iToQuestion );
        // plus de place : la dernière réponse remplace le dernier essai
        if (numberOfAnswers == _iMaxTrialAnswerPerQuestion)
            numberOfAnswers--;
        // Example: with 3 answers stored the new one goes to slot 3; with all 10 stored it
        // overwrites slot 9.
        _strAnswers[a_iExercise, a_iToQuestion, numberOfAnswers] = a_rstrAnswer;
    }

    public string GetQuestion( int a_iExercise,int a_iQuestion)
    {
        return _strQuestions[a_iExercise,a_iQuestion];
    }

    public string GetAnswer(int a_iExercise,int a_iQuestion, int a_iTrial)
    {
        return _strAnswers[a_iExercise,a_iQuestion,a_iTrial];
    }

    public int GetNumberOfAnswers( int a_iExercise, int a_iQuestion)
    {
        int numberOfAnswers = 0;
        for (int trialCounter = 0; trialCounter < _iMaxTrialAnswerPerQuestion; trialCounter++)
            if (_strAnswers[a_iExercise, a_iQuestion, trialCounter] != "empty")
                numberOfAnswers++;

        return numberOfAnswers;
    }

    public void SaveAllAnswers()
    {
        for (int exercise = 0; exercise < _iNumberOfExercises; exercise++)
        {
            for (int question = 0; question < _iQuestionsInExercise; question++)
            {
                // Questions never registered still hold "empty" and are left out of the report.
                if (_strQuestions[exercise, question] == null ||
                    _strQuestions[exercise, question] == "empty")
                    continue;

                _strAllAnswers += "Question : " + _strQuestions[exercise, question]+" \n";
                
                for (int answerTrial = 0; answerTrial < _iMaxTrialAnswerPerQuestion; answerTrial++)
                {
                    // Besides unused slots, entries equal to the input field's placeholder text
                    // are left out.
                    if (_strAnswers[exercise, question, answerTrial] == null ||
                        _strAnswers[exercise, question, answerTrial] == string.Empty ||
                        _strAnswers[exercise, question, answerTrial] == "empty" ||
                        _strAnswers[exercise, question, answerTrial] == "<i>Entrer ici la justification</i>")
                        continue;
                    // The attempt number shown is the zero-based slot index.
                    _strAllAnswers += "        Réponse " + answerTrial +" : " + _strAnswers[exercise,question,answerTrial] + "\n";
                }
                _strAllAnswers += "\n\n";
            }
        }
        _strAllAnswers += "\n\n Fin ";
    }
    // envoi de réponse directement au serveur
    public void PrintOnlyGoodAnswers()
    {
        // Answers fill this array from index 0 in exercise-then-question order; entries after the
        // last answer stay null.
        string[] arrayOfAnswers = new string[20];
        int arrayCounter = 0;
        for (int exercise = 0; exercise < _iNumberOfExercises; exercise++)
        {
            for (int question = 0; question < _iQuestionsInExercise; question++)
            {
                // Unregistered questions hold "empty", not null, so they are dropped by the
                // zero-answer check below rather than here.
                if (_strQuestions[exercise, question] == null)
                    continue;

                int numberOfAnswers = GetNumberOfAnswers(exercise, question);
                if (numberOfAnswers == 0)
                {
                    Debug.Log("question " + _strQuestions[exercise, question] + " sans réponse");
                    continue;
                }

                // The latest answer sits in slot count minus one; with 3 answers that is slot 2.
                string strAnswer = _strAnswers[exercise, question, numberOfAnswers - 1];
                FixCharacters(ref strAnswer);
                
                arrayOfAnswers[arrayCounter] = strAnswer;
                arrayCounter++;
            }
        }
        for (int answer = 0; answer < arrayCounter; answer++)
        {
            Debug.Log("Question "+answer+"  "+arrayOfAnswers[answer]);
        }

        _gameManager.SendToServer(arrayOfAnswers);
    }

    // Print pour créer le pdf
    public void Print()
    {
        CreatePDF();
    }
    public void CreatePDF()
    {
        string[] arrayOfAnswers = new string[20];
        int arrayCounter = 0;
        for (int exercise = 0; exercise < _iNumberOfExercises; exercise++)
        {
            for (int question = 0; question < _iQuestionsInExercise; question++)
            {
                if (_strQuestions[exercise, question] == null)
                    continue;

                int numberOfAnswers = GetNumberOfAnswers(exercise, question);
                if (numberOfAnswers == 0)
                    continue;

                string strAnswer = _strAnswers[exercise, question, numberOfAnswers - 1];
                FixCharacters(ref strAnswer);

                arrayOfAnswers[arrayCounter] = strAnswer;
                arrayCounter++;
            }
        }

        _gameManager.CreatePDF( arrayOfAnswers);
    }
   
    /// <summary>
    /// Writes from index 0 of the caller's array, which must have room for one entry per answered
    /// question.
    /// </summary>
    public void GetAnswers(ref string[] a_rAnswers)
    {
        int arrayCounter = 0;

        for (int exercise = 0; exercise < _iNumberOfExercises; exercise++)
        {
            for (int question = 0; question < _iQuestionsInExercise; question++)
            {
                if (_strQuestions[exercise, question] == null)
                    continue;

                int numberOfAnswers = GetNumberOfAnswers(exercise, question);
                if (numberOfAnswers == 0)
                    continue;

                string strAnswer = _strAnswers[exercise, question, numberOfAnswers - 1];

                FixCharacters(ref strAnswer);

                a_rAnswers[arrayCounter] = strAnswer;
                arrayCounter++;
            }
        }
    }
    public static void ReplaceOnString(ref string a_str, string a_strToReplace, string a_strNew)
    {
        // A null string is left as null.
        if (a_str != null)
        a_str = a_str.Replace( a_strToReplace,  a_strNew);
    }

    public static void FixCharacters(ref string a_str)
    {
        if (a_str != null)
        {
            // Strips the opening size tag, the closing size tag only when a space follows it, and
            // every carriage return.
            ReplaceOnString(ref a_str, "<size=38>", string.Empty);
            ReplaceOnString(ref a_str, "</size> ", string.Empty);
            ReplaceOnString(ref a_str, "\r", string.Empty);
        }
    }
}
