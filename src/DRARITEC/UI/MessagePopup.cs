/*
 * Generic message popup with a title, text and one of three controls: a rotation icon, an OK
 * button or a close button. SetTitle and SetMessage write text directly and turn off the label's
 * UILocalize. Close is ignored while the rotation icon is showing.
 */
using UnityEngine;

namespace DRARITEC.UI
{
   public class MessagePopup : WindowPopup
   {
       [SerializeField]
       private GameObject _fade;
       [SerializeField]
       private GameObject _rotationIcon;
       [SerializeField]
       private GameObject _okButton;
       [SerializeField]
       private GameObject _titleLabel;
       [SerializeField]
       private GameObject _messageLabel;
       [SerializeField]
       private GameObject _closeButton;

       public void SetTitle(string title)
       {
           UILabel titleLabelU = _titleLabel.GetComponent<UILabel>();
           titleLabelU.text = title;
           // UILocalize would otherwise set the label from its localization key and overwrite the
           // text just written.
           _titleLabel.GetComponent<UILocalize>().enabled = false;
       }

       public void SetMessage(string message)
       {
           UILabel messageLabelU = _messageLabel.GetComponent<UILabel>();
           messageLabelU.text = message;
           _messageLabel.GetComponent<UILocalize>().enabled = false;
       }

       public void SetButton(MessagePopupButtonEnum buttonMessage)
       {
           // All three are hidden first so exactly one shows for a listed value; any other value
           // leaves none visible.
           _closeButton.SetActive(false);
           _rotationIcon.SetActive(false);
           _okButton.SetActive(false);


           switch (buttonMessage)
           {
               case MessagePopupButtonEnum.RotateButton:
                   _rotationIcon.SetActive(true);
                   break;
               case MessagePopupButtonEnum.OkButton:
                   _okButton.SetActive(true);
                   break;
               case MessagePopupButtonEnum.CloseButton:
                   _closeButton.SetActive(true);
                   break;
           }
       }

       public override void Close()
       {
           if (_rotationIcon.activeInHierarchy == false)
               base.Close();
       }

      public enum MessagePopupButtonEnum
      {
          RotateButton,
          OkButton,
          CloseButton,
      }
   }
}
