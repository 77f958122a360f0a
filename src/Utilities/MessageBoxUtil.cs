using System.Resources;
using System.Windows.Forms;

namespace Utilities
{
    public class MessageBoxUtil
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Utilities.Properties.Resources", typeof(MessageBoxUtil).Assembly);

        /// <summary>
        /// ask the question of a string resource code with Yes and No
        /// </summary>
        public static DialogResult GetDialogResult(string code, string arg)
        {
            string text = string.Format(resourceManager.GetString(code), arg);
            return MessageBox.Show(text, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
