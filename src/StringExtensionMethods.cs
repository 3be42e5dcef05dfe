/*
 * String helpers: a trimmed, case-insensitive equality test, text measurement through GDI+, an
 * ASCII-digit check and a path-segment check; each is a stateless extension method and none calls
 * another.
 */
using System;
using System.Linq;
using System.Drawing;
namespace SyleLin
{
    public static class StringExtensionMethods
    {
        /// <summary>
        /// Treats null, empty and whitespace-only strings as equal to each other and unequal to any
        /// other text; otherwise compares lower-cased, trimmed copies, so " Abc" and "abc " match.
        /// </summary>
        public static bool IsLike(this string value, string other)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                if (string.IsNullOrWhiteSpace(other))
                {
                    return false;
                }

                return value.ToLower().Trim() == other.ToLower().Trim();
            }

            return string.IsNullOrWhiteSpace(other);
        }
    
        public static SizeF Measure(this string value, Font font)
        {
            var result = new SizeF();
            // The 1x1 bitmap exists only to supply a Graphics to measure with; both are disposed
            // before the size is returned.
            using (var bitmap = new Bitmap(1,1))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    result = graphics.MeasureString(value, font);
                }
            }

            return result;
        }

        /// <summary>
        /// True only when every character is an ASCII digit, so "-5", "1.0" and " 12" return false,
        /// as do null and blank strings.
        /// </summary>
        public static bool IsInt(this string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                foreach (var chr in value)
                {
                    if (chr < '0' || chr > '9')
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public static bool DirectoryPathEndsWith(this string path, string ending, bool ignoreCase = true)
        {
            if (!string.IsNullOrWhiteSpace(path) && !string.IsNullOrWhiteSpace(ending))
            {
                if (ignoreCase)
                {
                    // Both strings are lowered here so the same three checks as the case-sensitive
                    // branch ignore case.
                    var loweredPath = path.ToLower();
                    var loweredEnding = ending.ToLower();
                    if (loweredPath.Contains(loweredEnding + @"\"))
                    {
                        return true;
                    }
                    if (loweredPath.Contains(loweredEnding + @"/"))
                    {
                        return true;
                    }
                    if (loweredPath.Contains(loweredEnding))
                    {
                        return true;
                    }
                }
                else
                {
                    if (path.Contains(ending + "\\"))
                    {
                        return true;
                    }
                    if (path.Contains(ending + @"/"))
                    {
                        return true;
                    }
                    if (path.Contains(ending))
                    {
                        return true;
                    }
                }
            }
            else if (string.IsNullOrWhiteSpace(path) && string.IsNullOrWhiteSpace(ending))
            {
                return true;
            }

            return false;
        }
    }
}
