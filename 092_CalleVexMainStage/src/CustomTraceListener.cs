/*
 * Writes trace output to the named file, and at construction deletes that file first if it exists,
 * is writable and exceeds 1 MiB (1024 * 1024 bytes), so the log starts over instead of growing
 * without limit. The overrides only pass calls through to the base writer.
 */
using System.IO;
using System.Diagnostics;

namespace CalleVex.MainStage
{
    class CustomTraceListener : TextWriterTraceListener
    {
		public CustomTraceListener(string fileName)
			: base(fileName)
        {
            FileInfo fi = new FileInfo(fileName);

            if (fi != null &&
                fi.Exists == true &&
                fi.IsReadOnly == false &&
                fi.Length > 1024 * 1024)
            {
                // Delete failures are swallowed, so a locked file keeps its contents and the
                // listener is still created.
                try
                {
                    fi.Delete();
                }
                catch
                { }
            }
        }

        public override void WriteLine(string message)
        {
            base.WriteLine(message);
        }

        public override void Write(string message)
        {
            base.Write(message);
        }

        public override void Close()
        {
            base.Close();
        }

        public override void Flush()
        {
            base.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
