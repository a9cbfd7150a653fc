/*
 * Describes one tag found in a string: its name, opening tag text, inner text and start and end
 * positions.
 */
using System;


namespace MeltaTro.Data
{
    public class NewsTag
    {
        public string name;
        public string openingTag;
        public string innerText;
        public int start;   //index in of the <tag> in the string
        public int end;     //index in the string of the last character of the </tag

        public NewsTag( string name, string openingTag, string innerText, int start, int end )
        {
            this.name = name;
            this.openingTag = openingTag;
            this.innerText = innerText;
            this.start = start;
            this.end = end;
        }

        /// <summary>
        /// Returns the text after the first '=' in the opening tag, with one pair of surrounding
        /// double quotes removed, or the whole opening tag when it has no '='. Example: color="red"
        /// gives red, size=4 gives 4.
        /// </summary>
        public string GetOpeningTagValue()
        {
            int index = openingTag.IndexOf( '=' );
            if( index >= 0 )
            {
                string subStr = openingTag.Substring( index + 1 );
                if( subStr.StartsWith( '"' ) && subStr.EndsWith( "\"" ) )
                {
                    return subStr.Substring( 1, subStr.Length - 2 );
                }
                else
                {
                    return subStr;
                }
            }
            else
            {
                return openingTag;
            }
        }
    }
}
