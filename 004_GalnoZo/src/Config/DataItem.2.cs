/*
 * Serializable holder for one text value; the parameterless constructor leaves Text null.
 */
using System;

namespace GalnoZo.Config
{
    [Serializable]
    public class DataItem
    {
        public string Text { get; set; }

        public DataItem(string text)
        {
            Text = text;
        }
        public DataItem()
        { }
    }
}
