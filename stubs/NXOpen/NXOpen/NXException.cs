// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen
{
    public partial class NXException : ApplicationException
    {
        public NXException(string message) : base(message) { }

        public NXException(string message, int errorCode) : base(message) { ErrorCode = errorCode; }

        public int ErrorCode { get; }

        public static NXException Create(int errorCode) { return new NXException("Error " + errorCode, errorCode); }
    }
}
