/*
 * Shortens an integer for coin labels, choosing the unit by the number of digits in its string
 * form.
 */
using UnityEngine;

public class NumberToString : MonoBehaviour {

    public static string ToString(int number)
    {
        // More than 9 characters divides by a billion with "M", more than 6 by a million with "m",
        // more than 3 by a thousand with "k". The rounded one-decimal string is parsed back to
        // float, so 12345 gives "12.3k" and 1000 gives "1k".
        if (number.ToString().Length > 9)
        {
            return (float.Parse(string.Format("{0:0.0}", number / 1000000000f))) + "M";
        }
        else if (number.ToString().Length > 6)
        {
            return (float.Parse(string.Format("{0:0.0}", number / 1000000f))) + "m";
        }
        else if (number.ToString().Length > 3)
        {
            return (float.Parse(string.Format("{0:0.0}", number / 1000f))) + "k";
        }
        else
        {
            return number.ToString();
        }
    }
}
