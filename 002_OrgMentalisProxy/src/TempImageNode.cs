/*
 * Plain holder pairing two strings, TmpPath and ImageURL, with no validation.
 */
namespace Org.Mentalis.Proxy
{
    public class TempImageNode
    {
        /// <summary>
        /// Both properties default to null until assigned.
        /// </summary>
        public string TmpPath
        {
            set;
            get;
        }
        public string ImageURL
        {
            set;
            get;
        }
    }
}
