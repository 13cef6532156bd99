// Stand-in for the report shell's library (ReflectionStudio.Core), which is not part of this project:
// only the members that the report document calls, enough for it to build and run.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;

namespace ReflectionStudio.Components.UserControls
{
    public class DocumentBase : UserControl
    {
        public string Title { get; set; }

        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}

namespace ReflectionStudio.Core.Database
{
    public class INTEXDataSet : DataSet
    {
    }
}

namespace Labs.Filtering
{
    public class FilteringDataGrid : DataGrid
    {
    }
}

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType
    {
        Learning,
        Successful
    }

    public static class Tracer
    {
        public static void Error(string message, Exception exception)
        {
            Trace.TraceError(message + Environment.NewLine + exception);
        }
    }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void RaiseStatus(string message, StatusEventType type)
        {
            Trace.TraceInformation(type + ": " + message);
        }
    }
}

namespace ReflectionStudio.Core.Helpers
{
    /// <summary>
    /// Shows the wait cursor on the document while the operation runs.
    /// </summary>
    public class LongOperation : IDisposable
    {
        private UserControl m_Document;

        public LongOperation(UserControl document, string message)
        {
            m_Document = document;
            m_Document.Cursor = Cursors.Wait;
            Trace.TraceInformation(message);
        }

        public void Dispose()
        {
            m_Document.Cursor = null;
        }
    }
}
