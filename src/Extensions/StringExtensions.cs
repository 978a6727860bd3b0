/*
 * Turns a name into uppercase initials, each followed by a dot.
 */
namespace Dalratro.Aanvullend.Extensions
{
    public static class StringExtensions
    {
        public static string GetInitials(string name)
        {
            // Commas and spaces both separate words, so "Jansen, Piet" gives "J.P."; an empty name
            // gives an empty string.
            string[] parts = name.Split(new string[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);

            string initials = "";

            foreach (string part in parts) 
            {
                initials += part.Substring(0, 1).ToUpper() + ".";                
            }
            
            return initials;
        }
    }
}
