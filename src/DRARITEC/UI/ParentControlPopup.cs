/*
 * Parent gate where the player must tap three named numbers in order. Awake wires six number
 * buttons, draws three distinct random digits from 0 to 5 and shows them as localized words. Each
 * tap appends a digit; Done reports false on the first wrong tap or on Back, and true once all
 * three match.
 */
using System;
using System.Linq;
using DG.Tweening;
using DRARITEC.Unity.Extensions;
using UnityEngine;

namespace DRARITEC.UI
{
    public class ParentControlPopup : WindowPopup
    {
        private readonly Vector3 _numberButtonMaxScale = new Vector3(1.2f, 1.2f, 1.2f);
        private UIButton[] _numbers = new UIButton[6];
        private string _answer;
        private UILabel _questionLabel;
        private string _question;

        public event System.Action<ParentControlPopup, bool> Done;

        public override void Awake()
        {
            base.Awake();

            for (int i = 0; i < 6; i++)
            {
                // Copy of the loop variable, because the lambdas would otherwise share i and read
                // 6 after the loop.
                int index = i;
                _numbers[i] = gameObject.FindChildRecoursively("NumberButton" + i).GetComponent<UIButton>();
                _numbers[i].onClick.Add(new EventDelegate(() => OnNumberClick(_numbers[index], index)));               
            }

            _questionLabel = gameObject.FindChildRecoursively("QuestionLabel").GetComponent<UILabel>();

            _question = string.Empty;
            for (int i = 0; i < 3; i++)
            {
                int randNumb = UnityEngine.Random.Range(0, 6);
                if (_question.Contains(randNumb.ToString()) == false)
                {
                    _question += randNumb;                    
                }
                else
                {
                    // A repeated digit is redrawn by repeating this step, so the question always
                    // has three different digits.
                    i--;
                }
            }
            _questionLabel.text = string.Join(" ", _question.Select(i => Localization.Get("PARENTSCONTROL_NUMBER_" + i)).ToArray());

            _answer = string.Empty;
        }

        public void OnNumberClick(UIButton uiButton, int number)
        {
            _answer += number;
            uiButton.enabled = false;
            uiButton.transform.DOScale(_numberButtonMaxScale, 0.2f);

            // Prefix check: for question "402", taps 4 and 0 keep success true and 2 completes it,
            // while a first tap of 1 fails at once.
            bool success = _question.StartsWith(_answer);

            if (success == false)
            {
                OnDone(false);
            }
            else if (_answer.Length == 3)
            {
                OnDone(success);
            }
        }

        public override void OnBackPressed()
        {
            OnDone(false);
        }

        private void OnDone(bool success)
        {
            if (Done != null)
            {
                Done(this, success);
            }
        }
    }
}
