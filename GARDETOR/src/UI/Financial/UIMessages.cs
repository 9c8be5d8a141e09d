/*
 * Holds fixed message text for the UI; Readonly is the read-only mode notice.
 */
namespace GARDETOR.UI.Financial
{
    public class UIMessages
    {
        public UIMessages()
        {

        }

        public static string Readonly
        {
            get
            {
                return "You are in readonly mode";
            }
        }


    }
}
