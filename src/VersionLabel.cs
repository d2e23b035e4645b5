/*
 * Fills the attached label with the localized version text, formatted with the content of the
 * Version resource minus its "Version: " prefix; without that resource the plain localized text is
 * shown.
 */
using UnityEngine;
using System.Text;

[RequireComponent(typeof(UILabel))]
class VersionLabel : MonoBehaviour
{
   public void Start()
   {
      var versionFile = Resources.Load<TextAsset>("Version");
      var text = Localization.Get("SETTINGS_VERSION");
      if (versionFile != null)
      {
         var content = new StringBuilder(versionFile.text)
            .AppendLine();

         text = Localization.Format(text, content.ToString().Replace("Version: ", string.Empty));
      }

      GetComponent<UILabel>().text = text;
   }
}
