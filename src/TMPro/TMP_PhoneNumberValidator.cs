/*
 * Formats digits typed into a TextMeshPro input field as a phone number such as "(123) 456-7890",
 * adding the bracket, space and dash as typing reaches them.
 */
using System;
using UnityEngine;


namespace TMPro
{
    [Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            
            // Any non-digit returns '\0', which rejects the character; a digit is appended below
            // and is also returned.
            if (ch < '0' || ch > '9') return '\0';

            int length = text.Length;
            // Runs every case from 0 up to the current length. Each case overwrites pos, but only
            // the case equal to the length appends, so the text grows once and pos ends at the
            // caret slot for the new length. From length 14 on no case matches, the text is left
            // alone and pos stays 14 from case 13.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text with digit 5 becomes "(5", with pos 2.
                    case 0:
                        if (i == length)
                            text = "(" + ch;
                        pos = 2;
                        break;
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        break;
                    // Length 3: "(55" plus 1 becomes "(551) " with pos 6, past the space.
                    case 3:
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        break;
                    // Cases 4 and 5 handle text that lacks the ") " separator; for example, "(551"
                    // plus 2 gives "(551) 2".
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                            text += ch;
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        break;
                    // "(551) 12" plus 3 becomes "(551) 123-" with pos 10; case 9 inserts the dash
                    // when it is missing.
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        break;
                    case 9:
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        break;
                    // Length 13 takes the last digit, giving 14 characters such as "(551)
                    // 123-4567".
                    case 13:
                        if (i == length)
                            text += ch;
                        pos = 14;
                        break;
                }
            }

            return ch;
        }
    }
}
