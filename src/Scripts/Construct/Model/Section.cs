/*
 * A serializable record of two strings, Uid and Element.
 */
using System;

namespace Construct.Model
{
    [Serializable]
    public class Section
    {
        public string Uid;
        public string Element;
    }
}
