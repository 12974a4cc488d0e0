/*
 * Two immutable event payloads raised by LanrelorUpdateClass: one carries the status text for a
 * label, the other a progress percentage. Each value is fixed at construction.
 */
using System;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 文本框事件参数
    /// </summary>
    public class LabelChangeEventArgs : EventArgs
    {
        private readonly string _text;
        public string Text => _text;
        public LabelChangeEventArgs(string text)
        {
            _text = text;
        }
    }
    /// <summary>
    /// 进度事件参数
    /// </summary>
    public class ProgressChangeEventArgs : EventArgs
    {
        private readonly int _progressPercentage;
        public int ProgressPercentage => _progressPercentage;
        public ProgressChangeEventArgs(int progressPercentage)
        {
            // Holds the percentage exactly as forwarded from the download worker.
            _progressPercentage = progressPercentage;
        }
    }
}
