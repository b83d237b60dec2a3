/*
 * Every step returns a new D and leaves the old one as it was; Green wraps the current text in one
 * colour tag, so D.Plain("a").Green.Green nests two.
 */
using UnityEngine;

namespace Acme.Gui
{
    /// <summary>
    /// Log text with Unity rich-text colours: D.Plain(text).Green.Log().
    /// </summary>
    public class D
    {
        private readonly string _text;

        private D(string text)
        {
            _text = text;
        }

        public static D Plain(string text)
        {
            return new D(text);
        }

        public D Green => new D("<color=green>" + _text + "</color>");

        public void Log()
        {
            Debug.Log(_text);
        }
    }
}
