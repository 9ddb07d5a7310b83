/*
 * Converts text to and from quoted-printable form. Encode turns the string into bytes with the
 * given encoding and walks them once. It writes printable ASCII as is and other bytes as =XX
 * through Hex, and AppendText, which updates the running line length by ref, inserts soft line
 * breaks. Decode reverses this, dropping soft breaks and turning =XX back into bytes.
 */
namespace WebAlvetor.ABCpdf14.Internal;

using System;
using System.Text;

internal static class QuotedPrintable
{
    public static string Encode(
        string input,
        Encoding encoding)
    {
        int lineLength = 0;
        StringBuilder sb = new StringBuilder();
        byte[] bytes = encoding.GetBytes(input);
        for (int i = 0; i < bytes.Length; i++)
        {
            if (bytes[i] == 10 || bytes[i] == 13)
            {
                // A CR followed by LF is one hard line break, and the LF is skipped by advancing
                // i. Peek returns -1 past the end, so a final CR falls to the lone-CR case.
                if (bytes[i] == 13 && Peek(i, bytes, 1) == 10)
                {
                    AppendText(76, ref lineLength, 0, sb);
                    sb.Append(Environment.NewLine);
                    lineLength = 0;
                    i++;
                }
                else
                {
                    if (bytes[i] == 10)
                    {
                        AppendText(76, ref lineLength, 0, sb);
                        sb.Append(Environment.NewLine);
                        lineLength = 0;
                    }
                    if (bytes[i] == 13)
                    {
                        // A CR without LF is not a line break and is escaped as =0D.
                        AppendText(76, ref lineLength, 3, sb);
                        sb.Append('='+Hex(bytes[i]));
                    }
                }
            }
            else if (bytes[i] >= 33 && bytes[i] <= 60 || bytes[i] >= 62 && bytes[i] <= 126)
            {
                // Bytes 33 to 126 are written literally, except 61, the '=' sign, which goes to
                // the escape branch.
                AppendText(76, ref lineLength, 1, sb);
                sb.Append(Convert.ToChar(bytes[i]));
            }
            else if (bytes[i] == 9 || bytes[i] == 32)
            {
                // A width of 0 only breaks a line that is already full; the space or tab is then
                // counted afterwards.
                AppendText(76, ref lineLength, 0, sb);
                sb.Append(Convert.ToChar(bytes[i]));
                lineLength++;
            }
            else
            {
                AppendText(76, ref lineLength, 3, sb);
                sb.Append('='+Hex(bytes[i]));
            }
        }
        return sb.ToString();
    }

    private static void AppendText(int maxLineLength, ref int lineLength, int charWidth, StringBuilder sb)
    {
        // Starts a soft break when the count plus charWidth plus one reaches maxLineLength, and
        // begins the new line's count at charWidth. With 76, a count of 72 and a 3-char escape
        // give 72+3+1 = 76, so it breaks and the count becomes 3. At 71 it stays on the line and
        // the count becomes 74.
        if (lineLength + 1 == maxLineLength || lineLength + charWidth + 1 >= maxLineLength)
        {
            sb.Append('=').Append(Environment.NewLine);
            lineLength = charWidth;
            return;
        }
        lineLength += charWidth;
    }

    private static int Peek(int i, byte[] bytes, int offset)
    {
        int index = i + offset;
        if (index < 0 || index > bytes.Length - 1 || bytes.Length == 0)
        {
            return -1;
        }
        return (int)bytes[index];
    }

    private static string Hex(byte value)
    {
        // Convert.ToString gives lowercase digits without padding, so 10 becomes a, then A, then
        // 0A.
        string hex = Convert.ToString(value, 16).ToUpperInvariant();
        if (hex.Length != 2)
        {
            return '0'+hex;
        }
        return hex;
    }

    public static byte[] Decode(string input)
    {
        int num;
        string hex;
        var ms = new System.IO.MemoryStream();
        byte[] bytes = MhtDeconstructor.MhtEncoding.GetBytes(input);
        byte[] buffer = null;
        for (num = 0; num < input.Length; num++)
        {
            if (input[num] == '=')
            {
                if (num + 2 < input.Length)
                {
                    hex = input.Substring(num + 1, 2);
                    // An = followed by a line break is a soft break and yields no byte.
                    if (hex == Environment.NewLine || hex == "\r\n")
                    {
                        hex = null;
                    }
                    else if (hex[0] == '\n')
                    {
                        hex = null;
                        // For a bare LF after =, stepping back one makes the += 2 and the loop
                        // increment land just past the LF.
                        num--;
                    }
                }
                else
                if (num + 1 < input.Length)
                {
                    // An = with a single char after it is read as that digit followed by 0, so =A
                    // gives 0xA0.
                    hex = input.Substring(num + 1, 1) + '0';
                }
                else
                {
                    hex = "\0\0";
                }
                num += 2;
                if (hex != null)
                {
                    if (buffer == null)
                    {
                        buffer = new byte[1];
                    }
                    // Convert.ToInt32 throws FormatException if the two chars are not hex digits.
                    buffer[0] = (byte)Convert.ToInt32(hex, 16);
                    ms.Write(buffer, 0, 1);
                }
            }
            else
            {
                ms.Write(bytes, num, 1);
            }
        }
        return ms.ToArray();
    }
}
