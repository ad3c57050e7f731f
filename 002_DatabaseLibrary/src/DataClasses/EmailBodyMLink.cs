/*
 * Pulls single field values out of HTML email bodies by finding a label such as "IMEI:" or "Serial
 * No." and reading the text of a tag that follows it. All three static methods use the same scan.
 * They step back from the label to the nearest '<' to tell whether the layout uses span or p tags,
 * jump to the next such tag, and take the characters between its '>' and the next '<'. Any failure
 * along the way, including a missing label, is caught and returned as an empty string.
 */
namespace DatabaseLibrary.DataClasses
{
    public class EmailBodyMLink
    {
        public static string Emei(string body)
        {
            try
            {
                int i = body.IndexOf("IMEI:");
                string ausg = body.Substring(i);
                int j = i;
                do
                {
                    j--;
                } while (body[j] != '<');
                string stringtype = null;
                // Only the four characters after '<' are compared, so <span class=...> counts as
                // span. Anything else, including a closing tag such as </span>, falls back to p.
                if (body.Substring(j + 1, 4) == "span")
                {
                    stringtype = "<span";
                }
                else
                {
                    stringtype = "<p";
                }

                i = body.IndexOf(stringtype, i);
                ausg = body.Substring(i);
                j = body.IndexOf('>', i);

                i = j + 1;
                do
                {
                    j++;
                } while (body[j] != '<');

                ausg = body.Substring(i, j - i);
                // Removes one leading CRLF from the value. An empty value makes the index throw,
                // which the catch turns into an empty string.
                if (ausg[0] == '\r' && ausg[1] == '\n')
                {
                    ausg = ausg.Substring(2);
                }

                return ausg;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Runs the same scan as Probe1SN but skips one more tag. The second search starts 15
        /// characters past the first match, so it lands on the next tag of that type. If "Probe" is
        /// missing, IndexOf returns -1, the next IndexOf throws on that start index, and the result
        /// is empty.
        /// </summary>
        public static string Probe2SN(string body)
        {
            try
            {
                int i = body.IndexOf("Probe");
                i = body.IndexOf("Serial No.", i);
                string ausg = body.Substring(i);
                int j = i;
                do
                {
                    j--;
                } while (body[j] != '<');
                string stringtype = null;
                if (body.Substring(j + 1, 4) == "span")
                {
                    stringtype = "<span";
                }
                else
                {
                    stringtype = "<p";
                }

                i = body.IndexOf(stringtype, i);
                i = body.IndexOf(stringtype, i + 15);
                ausg = body.Substring(i);
                j = body.IndexOf('>', i);
                i = j + 1;
                do
                {
                    j++;
                } while (body[j] != '<');

                ausg = body.Substring(i, j - i);
                if (ausg[0] == '\r' && ausg[1] == '\n')
                {
                    ausg = ausg.Substring(2);
                }
                // A value of exactly "Tag" is replaced by an empty string, the same result as a
                // failed parse.
                if (ausg == "Tag")
                {
                    ausg = "";
                }
                return ausg;
            }
            catch
            {
                return "";
            }
        }
        public static string Probe1SN(string body)
        {
            try
            {
                int i = body.IndexOf("Probe");
                i = body.IndexOf("Serial No.", i);
                string ausg = body.Substring(i);
                int j = i;
                do
                {
                    j--;
                } while (body[j] != '<');
                string stringtype = null;
                if (body.Substring(j + 1, 4) == "span")
                {
                    stringtype = "<span";
                }
                else
                {
                    stringtype = "<p";
                }

                i = body.IndexOf(stringtype, i);
                ausg = body.Substring(i);
                j = body.IndexOf('>', i);
                i = j + 1;
                do
                {
                    j++;
                } while (body[j] != '<');

                ausg = body.Substring(i, j - i);
                if (ausg[0] == '\r' && ausg[1] == '\n')
                {
                    ausg = ausg.Substring(2);
                }
                if (ausg == "Tag")
                {
                    ausg = "";
                }
                return ausg;
            }
            catch
            {
                return "";
            }
        }
    }

}
