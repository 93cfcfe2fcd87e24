/*
 * Builds a temporary XPS package of memo items in the application's font folder, then prints that
 * package on a printer chosen in the print dialog. Run copies two system fonts into that folder
 * and adds one of them to every page. It then writes pages in a loop until WritePageContent2
 * reports that every item in the list has been placed. _lastPrintedItemIndex, _yOffset and
 * _isNextPageToPrint carry the layout state from one page to the next. Print reads the package
 * back from the same path, so it needs a successful Run first; it keeps the opened document until
 * the async completion handler closes it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Xml;

// xps 변환에 대한 정보는 아래 URL을 참조한다.
// http://msdn.microsoft.com/ko-kr/library/aa970905.aspx

namespace CalleVex.Widget
{
    /// <summary>
    /// An instance holds the memo list and all paging state, and the layout counters start from
    /// their field defaults only once per instance.
    /// </summary>
    public class MemoXPSCreater
    {
        #region Field
        /// <summary>
        /// File name of the package. Run writes it inside _fontFolder, and
        /// LoadFixedDocumentSequenceFromDocument reads it back from the same combined path.
        /// </summary>
        private const string _packageName = "XpsTempDocument.xps";
        private const string _fontContentType = "application/vnd.ms-package.obfuscated-opentype";
        
        /// <summary>
        /// Forced to true before the page loop and recomputed at the end of each page; the loop in
        /// AddDocumentContent stops as soon as it is false.
        /// </summary>
        private bool _isNextPageToPrint;
        /// <summary>
        /// Index of the next memo to place, starting at 0. It only grows, by one per item written,
        /// and carries over from each page to the next.
        /// </summary>
        private int _lastPrintedItemIndex;
        
        /// <summary>
        /// Replaced in the constructor with the full path inside the font folder.
        /// </summary>
        string _font1 = "\\ARIAL.TTF";
        /// <summary>
        /// The constructor puts the font folder in front of this value, and the leading backslash
        /// joins the two parts.
        /// </summary>
        string _font2 = "\\MALGUN.TTF";

        /// <summary>
        /// Set by the constructor; holds the font copies and the package file.
        /// </summary>
        string _fontFolder = "";

        /// <summary>
        /// Left origin of every text line; content lines are drawn 20 units further right.
        /// </summary>
        int _xOffset = 120;
        /// <summary>
        /// Baseline of the next line. Each line adds 20, and every page sets it back to 50 when the
        /// page ends.
        /// </summary>
        int _yOffset = 50;

        /// <summary>
        /// Horizontal origin of the MEMO title on the first page.
        /// </summary>
        int _xTitleOffset = 350;

        /// <summary>
        /// Divisor the constructor uses to derive _printableMaxCnt.
        /// </summary>
        int _displayCountInItem = 2;
        /// <summary>
        /// Item limit per page for WritePageContent; the constructor replaces it with 30 / 2 = 15.
        /// </summary>
        int _printableMaxCnt = 15;
        /// <summary>
        /// Line budget per page for WritePageContent2, counted in text lines rather than vertical
        /// units.
        /// </summary>
        int _printableLineMaxCnt = 50;
        
        /// <summary>
        /// Memos to print, read by index in list order.
        /// </summary>
        List<CalleVex.Common.Data.MemoItem> _objList;

        /// <summary>
        /// Counts document-level print ticket requests; Print sets it to 0 before each job.
        /// </summary>
        int _firstDocumentPrintTicket;

        /// <summary>
        /// Writer of the async print job that is currently running.
        /// </summary>
        XpsDocumentWriter _xpsdwActive;

        /// <summary>
        /// Holds the package read for the async job in progress. It stays open until the write
        /// completes, since the sequence loads its pages from it.
        /// </summary>
        XpsDocument _xpsDocActive;

        /// <summary>
        /// Maximum characters per printed content line; longer lines are cut into pieces of this
        /// length.
        /// </summary>
        int _writeableLength = 70;


        #endregion

        #region Function [c'tor]
        public MemoXPSCreater(List<CalleVex.Common.Data.MemoItem> objList)
        {
            // Builds the folder from the application data path plus the added path, with "\\Font"
            // appended; both the font copies and the package live here.
            string appDataFolder = CalleVex.Common.PimsEnvironment._appDataPath +CalleVex.Common.PimsEnvironment._addedPath + "\\Font";
            _fontFolder = appDataFolder;
            _font1 = _fontFolder + "\\ARIAL.TTF";
            // _font2 still holds "\\MALGUN.TTF" at this point, so it becomes the folder followed
            // by that file name, the same form as _font1.
            _font2 = _fontFolder + _font2;

            _objList = objList;
            // Integer division gives 15, so WritePageContent allows 14 items on the first page and
            // 15 on later pages.
            _printableMaxCnt = 30 / _displayCountInItem;
        }

        #endregion


        /// <summary>
        /// Returns true once the package has been written and closed. An exception from creating
        /// the folder or building the package is shown in a message box and returns false. A failed
        /// font copy does not stop Run, because CopyFontFormWorkingFolder catches its own errors; a
        /// missing font file then fails later, when AddPageResources opens it.
        /// </summary>
        public bool Run()
        {
            try
            {
                string destDirectory = _fontFolder;
                // The folder is created first so that the font copies and the package both have
                // somewhere to go.
                if (false == Directory.Exists(destDirectory))
                {
                    Directory.CreateDirectory(destDirectory);
                }

                // From here on the same variable holds the package path rather than the folder.
                destDirectory = destDirectory + "\\" + _packageName;
                
                // The fonts have to be in place before the page loop, because AddPageResources
                // reads them for every page.
                CopyFontFormWorkingFolder();

                // Overwrite if destination package already exists.
                if (File.Exists(destDirectory))
                {
                    // Removing the old file means Package.Open, which opens or creates, starts
                    // from an empty package rather than adding to an old one.
                    File.Delete(destDirectory);
                }

                // Create a .xps file package at output destination.
                using (Package package = System.IO.Packaging.Package.Open(destDirectory))
                {
                    // Create object model for a fixed-document package.
                    XpsDocument xpsDocument = new XpsDocument(package);

                    // Add content.
                    AddPackageContent(xpsDocument, false);

                    // Close streams so that nothing else uses these resources.
                    xpsDocument.Close();
                    package.Close();
                }

                // Display all.
                string status = "Created two XPS document packages:\n"
                                + "   - " + _packageName;

                // The status text only goes to trace output.
                Trace.WriteLine(status);

                return true;
            }
            catch (Exception ex)
            {
                // The caller sees only the false result; the message box carries the reason.
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Finds the system Fonts folder by replacing "system32" in the System folder path; for
        /// example, a path ending in "\\system32" becomes one ending in "\\Fonts". Each font is
        /// copied only when its source exists and the copy in _fontFolder does not, so existing
        /// copies are kept and File.Copy never meets an existing target. Any exception is shown and
        /// swallowed.
        /// </summary>
        private void CopyFontFormWorkingFolder()
        {
            try
            {
                string srcFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                // Replace is case-sensitive, so only an exactly lowercase "system32" segment is
                // changed; otherwise the File.Exists checks below find nothing and nothing is
                // copied.
                srcFolderPath = srcFolderPath.Replace("system32", "Fonts");

                string arialTTF = srcFolderPath + "\\ARIAL.TTF";
                string malgunTTF = srcFolderPath + "\\MALGUN.TTF";

                {
                    // Skipped when a copy is already present, which also avoids the IOException
                    // that File.Copy throws for an existing target.
                    if (File.Exists(arialTTF) && (File.Exists(_font1) == false) && (File.Exists(_font1) == false))
                        File.Copy(arialTTF, _font1);

                    if (File.Exists(malgunTTF) && (File.Exists(_font2) == false) && (File.Exists(_font2) == false))
                        File.Copy(malgunTTF, _font2);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes both copied fonts from _fontFolder and shows any failure in a message box. The
        /// package holds its own font parts, and a later Run copies the files again.
        /// </summary>
        public void DeleteTempFont()
        {
            try
            {
                if (File.Exists(_font1))
                    File.Delete(_font1);

                if (File.Exists(_font2))
                    File.Delete(_font2);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes one fixed document sequence that holds exactly one fixed document. The document
        /// writer is committed before the sequence writer, so the inner part is closed first. Only
        /// XpsPackagingException is handled here; any other exception goes up to Run's catch.
        /// </summary>
        private void AddPackageContent(XpsDocument xpsDocument, bool attachPrintTicket)
        {
            try
            {
                // Create a FixedDocumentSequence.
                IXpsFixedDocumentSequenceWriter fdsWriter = xpsDocument.AddFixedDocumentSequence();

                // NOTE: Repeat this code to add multiple fixed-documents. 
                // Create a FixedDocument.
                IXpsFixedDocumentWriter fdWriter = fdsWriter.AddFixedDocument();
                AddDocumentContent(fdWriter);
                fdWriter.Commit();

                fdsWriter.Commit();
            }
            catch (XpsPackagingException e)
            {
                MessageBox.Show(e.Message + e.StackTrace);
            }
        }


        /// <summary>
        /// Page loop. Each pass adds a page, adds fonts to that page, lets WritePageContent2 lay
        /// out items and set _isNextPageToPrint, then commits the page. Only the first pass gets
        /// isFirstPage set to true, so only that page gets the header. An empty list still yields
        /// one page, holding just the header and a blank line.
        /// </summary>
        private void AddDocumentContent(IXpsFixedDocumentWriter fixedDocumentWriter)
        {
            try
            {
                Dictionary<string, List<XpsResource>> resources;

                IXpsFixedPageWriter pageWriter = null;

                // Set before the loop so that at least one page is always written.
                _isNextPageToPrint = true;
                bool isFirstPage = true;

                while (_isNextPageToPrint)
                {
                    
                    pageWriter = fixedDocumentWriter.AddFixedPage();
                    // Fonts are added for each page, so every page carries its own two font parts.
                    resources = AddPageResources(pageWriter);
                    WritePageContent2(pageWriter.XmlWriter, resources, isFirstPage);
                    // Committing closes this page's part before the next AddFixedPage starts
                    // another.
                    pageWriter.Commit();

                    isFirstPage = false;
                }
            }
            catch (XpsPackagingException e)
            {
                throw e;
            }
        }

        private Dictionary<string, List<XpsResource>> AddPageResources(IXpsFixedPageWriter fixedPageWriter)
        {
            Dictionary<string, List<XpsResource>> resources = new Dictionary<string, List<XpsResource>>();
            List<XpsResource> xpsFontList = new List<XpsResource>();

            try
            {
                XpsFont xpsFont;
                string fontLocation = _font1;
                if (File.Exists(_font2))
                {
                    fontLocation = _font2;
                }

                xpsFont = fixedPageWriter.AddFont();

                // The part's own URI is passed in, so the key is derived from the name the font is
                // stored under.
                WriteObfuscatedStream(xpsFont.Uri.ToString(), xpsFont.GetStream(), fontLocation);
                xpsFont.Commit();
                xpsFontList.Add(xpsFont);

                xpsFont = fixedPageWriter.AddFont(false);
                WriteToStream(xpsFont.GetStream(), fontLocation);
                xpsFont.Commit();
                xpsFontList.Add(xpsFont);

                resources.Add("XpsFont", xpsFontList);

                return resources;
            }
            catch (XpsPackagingException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Takes the first queue on the local print server and returns null when there is none. It
        /// starts from that queue's default ticket and turns on collation, long-edge duplex and
        /// dual-left stapling only when the queue's capabilities list them; anything unsupported
        /// keeps the default.
        /// </summary>
        private PrintTicket GetPrintTicketFromPrinter()
        {
            PrintQueue printQueue = null;
            LocalPrintServer printServer = new LocalPrintServer();

            // Retrieve the first print queue on the local server.
            PrintQueueCollection printQueuesOnLocalServer = printServer.GetPrintQueues();

            System.Collections.IEnumerator printers = printQueuesOnLocalServer.GetEnumerator();
            if (printers.MoveNext())
            {
                printQueue = (PrintQueue)printers.Current;
            }
            else
            {
                // No printers exist.
                return null;
            }

            // Initialize a PrintTicket with default printer settings.
            PrintTicket printTicket = printQueue.DefaultPrintTicket;

            // Modify the print ticket such that the page is collated on output,
            // only if the capability is supported by the printer driver.
            PrintCapabilities caps = printQueue.GetPrintCapabilities();
            if (caps.CollationCapability.Contains(System.Printing.Collation.Collated))
            {
                printTicket.Collation = System.Printing.Collation.Collated;
            }
            if (caps.DuplexingCapability.Contains(Duplexing.TwoSidedLongEdge))
            {
                printTicket.Duplexing = Duplexing.TwoSidedLongEdge;
            }
            if (caps.StaplingCapability.Contains(Stapling.StapleDualLeft))
            {
                printTicket.Stapling = Stapling.StapleDualLeft;
            }

            return printTicket;
        }

        /// <summary>
        /// Alternative page layout that limits each page by item count rather than by lines, using
        /// larger fonts: 18 for text and 30 for the title. Each item takes exactly three lines: the
        /// date, the whole content as one glyph run in font index 1, and a blank line. It shares
        /// _lastPrintedItemIndex, _isNextPageToPrint and _yOffset with the rest of the class, in
        /// the same way as WritePageContent2.
        /// </summary>
        private void WritePageContent(System.Xml.XmlWriter xmlWriter, Dictionary<string, List<XpsResource>> resources, bool isFirstPage)
        {
            List<XpsResource> fontResourceList = resources["XpsFont"];

            xmlWriter.WriteStartElement("FixedPage");
            xmlWriter.WriteAttributeString("Width", "816");
            xmlWriter.WriteAttributeString("Height", "1056");
            xmlWriter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");
            xmlWriter.WriteAttributeString("xml:lang", "ko-KR");

            if (isFirstPage)
            {
                xmlWriter.WriteStartElement("Glyphs");// ========= 메모장 시작
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "18");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "======================================");
                xmlWriter.WriteEndElement();

                // Each line moves the baseline down 20, so the header lines sit at 50, 70 and 90.
                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "30");
                xmlWriter.WriteAttributeString("OriginX", _xTitleOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "MEMO");
                xmlWriter.WriteEndElement();

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "18");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "======================================");
                xmlWriter.WriteEndElement();

            }                                                                       

            // Every page starts with a blank line: at 110 on the first page and at 70 on later
            // pages.
            _yOffset += 20;

            xmlWriter.WriteStartElement("Glyphs");
            xmlWriter.WriteAttributeString("Fill", "#ff000000");
            xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
            xmlWriter.WriteAttributeString("FontRenderingEmSize", "18");
            xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
            xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
            xmlWriter.WriteAttributeString("UnicodeString", " ");
            xmlWriter.WriteEndElement();

            _yOffset += 20;

            // Counts items on this page only; _lastPrintedItemIndex counts across pages.
            int displayedCount = 0;

            // Starts where the previous page stopped, so each item is placed once.
            for (int i = _lastPrintedItemIndex; i < _objList.Count; i++)
            {
                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "18");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                // Each item adds 60 units. On the first page the first date is at 130, so the 14th
                // item's date lands at 130 + 13 × 60 = 910.
                xmlWriter.WriteAttributeString("UnicodeString", " CreateDate: " + _objList[i].CreateDate);
                xmlWriter.WriteEndElement();

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[1].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "16");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", " Content : " + _objList[i].Content);
                xmlWriter.WriteEndElement();

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "18");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", " ");
                xmlWriter.WriteEndElement();

                _yOffset += 20;

                // 실제 인쇄 데이터 개수 증가
                _lastPrintedItemIndex++;
                displayedCount++;

                // The first page stops at 15 - 1 = 14 items to leave room for the header, and
                // later pages stop at 15.
                if (isFirstPage)
                {
                    // 첫번째 페이지는 머리글이 있어서 한 개 덜 보여준다.
                    if (displayedCount >= this._printableMaxCnt - 1)
                        break;
                }
                else
                {
                    if (displayedCount >= this._printableMaxCnt)
                        break;
                }
                                       
            }   

            // Tells the loop in AddDocumentContent whether another page is needed.
            if (this._lastPrintedItemIndex < _objList.Count)
            {
                _isNextPageToPrint = true;
            }
            else
            {
                _isNextPageToPrint = false;
            }

            // Resets the baseline so the next page starts at the top.
            _yOffset = 50;
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes one FixedPage and places items starting from _lastPrintedItemIndex until the
        /// 50-line budget is used or the list ends. lineNumber starts at 4 on the first page (three
        /// header lines plus a blank line) and at 1 on later pages. Each item adds its date line,
        /// PrintContentLine's count and a blank separator. Items after the first on a page are
        /// checked in advance with PreCountContentLine, and reaching 50 after an item ends the
        /// page. Finally it sets _isNextPageToPrint and resets _yOffset to 50 before closing the
        /// element.
        /// </summary>
        private void WritePageContent2(System.Xml.XmlWriter xmlWriter, Dictionary<string, List<XpsResource>> resources, bool isFirstPage)
        {
            List<XpsResource> fontResourceList = resources["XpsFont"];

            // The xmlns is written as an ordinary attribute string on the FixedPage root, next to
            // the page size and a ko-KR language tag.
            xmlWriter.WriteStartElement("FixedPage");
            xmlWriter.WriteAttributeString("Width", "816");
            xmlWriter.WriteAttributeString("Height", "1056");
            xmlWriter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");
            xmlWriter.WriteAttributeString("xml:lang", "ko-KR");

            // Counts text lines on this page only; _yOffset tracks the same lines as positions.
            int lineNumber = 0;

            if (isFirstPage)
            {
                xmlWriter.WriteStartElement("Glyphs");// ========= 메모장 시작
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "======================================================================");
                xmlWriter.WriteEndElement();

                lineNumber++;

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "15");
                xmlWriter.WriteAttributeString("OriginX", _xTitleOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "MEMO");
                xmlWriter.WriteEndElement();

                lineNumber++;

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", "======================================================================");
                xmlWriter.WriteEndElement();

                lineNumber++;
            }

            // On the first page the header sits at 50, 70 and 90, this blank line at 110 and the
            // first date at 130. On later pages the blank line is at 70 and the first date at 90.
            _yOffset += 20;

            xmlWriter.WriteStartElement("Glyphs");
            xmlWriter.WriteAttributeString("Fill", "#ff000000");
            xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
            xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
            xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
            xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
            xmlWriter.WriteAttributeString("UnicodeString", " ");
            xmlWriter.WriteEndElement();

            lineNumber++;

            _yOffset += 20;

            // Marks where this page begins, so the fit check below never rejects the page's first
            // item.
            int firstItemIndex = _lastPrintedItemIndex;

            for (int i = _lastPrintedItemIndex; i < _objList.Count; i++)
            {
                // Checks whether the item fits before writing anything: the current lines, plus 2,
                // plus the estimated content lines. For example, 4 lines used and 150-char content
                // give 4 + 2 + 4 = 10, which is under 50. The first item on a page is always
                // placed, so an item whose estimate alone reaches the limit still advances the
                // loop in AddDocumentContent.
                if (i > firstItemIndex && lineNumber + 2 + PreCountContentLine(xmlWriter, fontResourceList[0], _objList[i].Content) >= this._printableLineMaxCnt)
                    break;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", " CreateDate: " + _objList[i].CreateDate);
                xmlWriter.WriteEndElement();

                // No step is added after the date, because PrintContentLine moves _yOffset down
                // before each line it writes.
                lineNumber++;

                // The actual count can exceed the estimate, because PreCountContentLine ignores
                // line breaks. Content "a\nb\nc" is estimated at 2 lines but prints 4 (the label
                // plus three lines); the check after the item catches such an overrun.
                lineNumber += PrintContentLine(xmlWriter, fontResourceList[0], _objList[i].Content);

                _yOffset += 20;

                xmlWriter.WriteStartElement("Glyphs");
                xmlWriter.WriteAttributeString("Fill", "#ff000000");
                xmlWriter.WriteAttributeString("FontUri", fontResourceList[0].Uri.ToString());
                xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
                xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                xmlWriter.WriteAttributeString("UnicodeString", " ");
                xmlWriter.WriteEndElement();

                // The blank separator counts as a line on the page as well.
                lineNumber++;


                _yOffset += 20;

                // 실제 인쇄 데이터 개수 증가
                _lastPrintedItemIndex++;

                // For example, 48 lines after an item does not end the page here, but the next
                // item's fit check of 48 + 2 + 2 = 52 does.
                if (lineNumber >= this._printableLineMaxCnt)
                    break;
            }

            // The flag drives the loop in AddDocumentContent: true means items remain for another
            // page.
            if (this._lastPrintedItemIndex < _objList.Count)
            {
                _isNextPageToPrint = true;
            }
            else
            {
                _isNextPageToPrint = false;
            }

            // The baseline goes back to the top for the next page before this page's element is
            // closed.
            _yOffset = 50;
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Splits the content on CRLF or LF and drops empty pieces, so blank lines inside a memo
        /// are not printed. It writes the " Content :" label, then each piece indented 20 units,
        /// cutting pieces of 70 or more characters into 70-character runs. Each glyph moves
        /// _yOffset down 20 before it is written. The return value counts every line written,
        /// including the label: "abc\n" followed by a 150-character line gives 1 + 1 + 3 = 5, and
        /// empty content gives 1.
        /// </summary>
        private int PrintContentLine(System.Xml.XmlWriter xmlWriter, XpsResource xpsFont, string content)
        {
            int lineCnt = 0;

            string[] splitConetnt = new string[2] {"\r\n", "\n"};

            // CRLF is listed first, so a CRLF pair is split as one separator and leaves no stray
            // CR behind.
            string[] linePerContents = content.Split(splitConetnt, System.StringSplitOptions.RemoveEmptyEntries);

            _yOffset += 20;

            xmlWriter.WriteStartElement("Glyphs");// 내용 Text
            xmlWriter.WriteAttributeString("Fill", "#ff000000");
            xmlWriter.WriteAttributeString("FontUri", xpsFont.Uri.ToString());
            xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
            xmlWriter.WriteAttributeString("OriginX", _xOffset.ToString());
            xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
            xmlWriter.WriteAttributeString("UnicodeString", " Content :");
            xmlWriter.WriteEndElement();

            lineCnt++;

            foreach (string contentItem in linePerContents)
            {
                // Pieces shorter than the limit go on one line; a piece of exactly 70 characters
                // takes the other branch but still yields a single run.
                if (contentItem.Length < _writeableLength)
                {
                    _yOffset += 20;

                    xmlWriter.WriteStartElement("Glyphs");// 내용 Text
                    xmlWriter.WriteAttributeString("Fill", "#ff000000");
                    xmlWriter.WriteAttributeString("FontUri", xpsFont.Uri.ToString());
                    xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                    xmlWriter.WriteAttributeString("OriginX", (_xOffset + 20).ToString());
                    xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());
                    xmlWriter.WriteAttributeString("UnicodeString", contentItem);
                    xmlWriter.WriteEndElement();

                    lineCnt++;
                }
                else
                {
                    int i = 0;
                    
                    int totalCharNumber = contentItem.Length;

                    // For 150 characters, i moves 0 → 70 → 140 → 150, writing runs of 70, 70 and
                    // 10 characters.
                    while (i < totalCharNumber)
                    {
                        _yOffset += 20;

                        xmlWriter.WriteStartElement("Glyphs");// 내용 Text
                        xmlWriter.WriteAttributeString("Fill", "#ff000000");
                        xmlWriter.WriteAttributeString("FontUri", xpsFont.Uri.ToString());
                        xmlWriter.WriteAttributeString("FontRenderingEmSize", "12");
                        xmlWriter.WriteAttributeString("OriginX", (_xOffset + 20).ToString());
                        xmlWriter.WriteAttributeString("OriginY", _yOffset.ToString());

                        // The second argument to Substring is a length: the full 70, or whatever
                        // remains when fewer are left.
                        xmlWriter.WriteAttributeString("UnicodeString",
                                                        contentItem.Substring(i,
                                                                              i + _writeableLength < totalCharNumber
                                                                                  ? _writeableLength
                                                                                  : totalCharNumber - i));

                        // Uses the same length that was just written, so i lands on the first
                        // character not yet printed.
                        i = i + (i + _writeableLength < totalCharNumber ? _writeableLength : totalCharNumber - i);
                        xmlWriter.WriteEndElement();

                        lineCnt++;
                    }
                }
            }

            return lineCnt;
        }

        /// <summary>
        /// Estimates lines for the fit check, treating the content as one string. It starts at 1
        /// for the label, then adds 1 when the content is shorter than 70 characters, or one per
        /// 70-character run otherwise. So 150 characters give 1 + 3 = 4, and empty content gives 2,
        /// although PrintContentLine writes only the label for it.
        /// </summary>
        private int PreCountContentLine(System.Xml.XmlWriter xmlWriter, XpsResource xpsFont, string content)
        {
            int lineCnt = 1;

            if (content.Length < _writeableLength)
            {
                lineCnt++;
            }
            else
            {
                int totalCharNumber = content.Length;
                int i = 0;

                while (i < totalCharNumber)
                {
                    // Same stepping as in PrintContentLine: for 140 characters, i moves 0 → 70 →
                    // 140, which is two runs.
                    i = i + (i + _writeableLength < totalCharNumber ? _writeableLength : totalCharNumber - i);

                    lineCnt++;
                }
                
            }

            return lineCnt;
        }

        /// <summary>
        /// Writes one black Glyphs element at the given size and origin. Unlike the page writers,
        /// it does not change _yOffset, so the caller must supply the position.
        /// </summary>
        private void RealPrintDate(System.Xml.XmlWriter xmlWriter, XpsResource xpsFont, int fontsize, int xOffset, int yOffset, string content)
        {
            xmlWriter.WriteStartElement("Glyphs");
            xmlWriter.WriteAttributeString("Fill", "#ff000000");
            xmlWriter.WriteAttributeString("FontUri", xpsFont.Uri.ToString());
            xmlWriter.WriteAttributeString("FontRenderingEmSize", fontsize.ToString());
            xmlWriter.WriteAttributeString("OriginX", xOffset.ToString());
            xmlWriter.WriteAttributeString("OriginY", yOffset.ToString());
            xmlWriter.WriteAttributeString("UnicodeString", content);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Copies the whole font file into the part stream in 4 KB blocks. Each Write uses the
        /// count that Read returned, so the last short block is copied exactly. The target stream
        /// is left open; the caller commits the font.
        /// </summary>
        private void WriteToStream(Stream stream, string resource)
        {
            const int arrayBufferSize = 1024 * 4;
            byte[] buffer = new byte[arrayBufferSize];
            int bytesWritten = 0;

            using (FileStream fontFile = new FileStream(resource, FileMode.Open, FileAccess.Read))
            {
                while ((bytesWritten = fontFile.Read(buffer, 0, arrayBufferSize)) > 0)
                {
                    stream.Write(buffer, 0, bytesWritten);
                }
            }
        }

        /// <summary>
        /// Takes the file name between the last '/' and the last '.' of the part URI and parses it
        /// as a GUID; any other name makes the Guid constructor throw FormatException, which
        /// reaches Run's catch. It XORs the first 32 bytes of the font with the 16 GUID bytes in
        /// reverse order, then copies the rest of the file unchanged in 4 KB blocks.
        /// </summary>
        private void WriteObfuscatedStream(string resourceName, Stream stream, string resource)
        {
            const int arrayBufferSize = 1024 * 4;

            // The size of the guid text, the guid text is 16.
            const int keySize = 16;

            // The size of obfuscation is 32.
            const int obfuscationSize = 32;

            int i;

            // Get the key from the file name.
            int filenameIndex = resourceName.LastIndexOf('/') + 1;
            // The length runs from just after the last slash up to the last dot, so both the
            // folder part and the extension are cut off.
            int strLenthToUse = resourceName.LastIndexOf('.') - filenameIndex;

            resourceName = resourceName.Substring(filenameIndex, strLenthToUse);

            // Each part (i.e. font), use a different font obuscation value.
            //Prior to using the GUID as the key, convert the GUID to a byte[].
            Guid guid = new Guid(resourceName);
            // The "N" format gives 32 hex digits with no dashes, so byte i comes from digits 2i
            // and 2i+1, in the order they appear in the text.
            string guidString = guid.ToString("N"); // Do not format with dashes.

            // Get the bytes from the guid.
            byte[] guidBytes = new byte[keySize];

            for (i = 0; i < guidBytes.Length; i++)
            {
                guidBytes[i] = System.Convert.ToByte(
                    guidString.Substring(i * 2, 2), 16);
            }

            // Open the font file for reading.
            using (FileStream fontFile = new FileStream(resource, FileMode.Open))
            {
                byte[] obsBuffer = new byte[obfuscationSize];

                // Only this 32-byte head is encoded; the loop below continues from where this read
                // stopped.
                fontFile.Read(obsBuffer, 0, obfuscationSize);

                int index;

                // Performs that obfuscation algorithm as specified in the OpenType
                // specification.
                for (i = 0; i < obfuscationSize; i++)
                {
                    // The index runs from 15 down to 0 and repeats: i = 0 uses byte 15, i = 15
                    // uses byte 0, and i = 16 uses byte 15 again.
                    index = keySize - (i % keySize) - 1;
                    obsBuffer[i] = (byte)(obsBuffer[i] ^ guidBytes[index]);
                }

                stream.Write(obsBuffer, 0, obfuscationSize);

                obsBuffer = new byte[arrayBufferSize];
                int bytesWritten = 0;

                // Everything after the head is copied as it is.
                while ((bytesWritten = fontFile.Read(obsBuffer, 0, arrayBufferSize)) > 0)
                {
                    stream.Write(obsBuffer, 0, bytesWritten);
                }
            }
        }

        /// <summary>
        /// Shows the print dialog and stops if the user does not confirm. It then loads the package
        /// that Run wrote and stops if that fails. Next it creates a writer for the chosen queue,
        /// attaches the ticket handler, resets the ticket counter and starts the async write. It
        /// returns before printing finishes.
        /// </summary>
        public void Print()
        {
            PrintDialog printDialog = GetPrintDialog();

            if (printDialog == null)
            {
                return;
            }

            PrintQueue pq = printDialog.PrintQueue;

            // Load the FixedDocumentSequence from the temporary XPS package.
            FixedDocumentSequence fds = LoadFixedDocumentSequenceFromDocument();
            if (fds == null)
            {
                return;
            }

            // Create an XpsDocumentWriter to write to a XPS print queue.
            XpsDocumentWriter xpsdw = GetPrintXpsDocumentWriter(pq);

            // Subscribe to the event handler to handle multiple
            // FixedDocuments within a FxiedDocumentSequence.
            xpsdw.WritingPrintTicketRequired
                += new WritingPrintTicketRequiredEventHandler
                    (MultipleFixedContentDocuments_WritingPrintTicketRequired);
            // Reset before the write starts, so the first two document-level requests of this job
            // get portrait monochrome.
            _firstDocumentPrintTicket = 0;

            // Retrieve the DocumentPaginator of the FixedDocumentSequence,
            // and call Print on it.
            PrintMultipleFixedContentDocumentsAsync(xpsdw, fds);
            
        }

        /// <summary>
        /// Returns the dialog only when ShowDialog gives true; false or null yields null, and Print
        /// then does nothing.
        /// </summary>
        private PrintDialog GetPrintDialog()
        {
            System.Windows.Controls.PrintDialog printDialog = null;

            // Show the Common Print Dialog to enable printing.
            System.Windows.Controls.PrintDialog dialog
                = new System.Windows.Controls.PrintDialog();
            bool? result = dialog.ShowDialog();

            // If the the result is true, set the output device
            // returned by the print dialog.
            if (result.GetValueOrDefault() == true)
            {
                printDialog = dialog;
            }

            return printDialog;
        }

        /// <summary>
        /// At sequence level it requests portrait and long-edge duplex. At document level, while
        /// the counter is 0 or 1 it requests portrait monochrome and increments the counter, so the
        /// first two documents get that; later ones get landscape color. A package from Run holds a
        /// single fixed document, which therefore takes the first branch. Other ticket levels are
        /// left as they are.
        /// </summary>
        private void MultipleFixedContentDocuments_WritingPrintTicketRequired
            (object sender, WritingPrintTicketRequiredEventArgs e)
        {
            // To set the valid printerTicket for the FixedDocumentSequence
            // or an individual FixedDocument.
            if (e.CurrentPrintTicketLevel
                == PrintTicketLevel.FixedDocumentSequencePrintTicket)
            {
                PrintTicket printTicket = new PrintTicket();
                printTicket.PageOrientation = PageOrientation.Portrait;
                printTicket.Duplexing = Duplexing.TwoSidedLongEdge;
                e.CurrentPrintTicket = printTicket;
            }
            else if (e.CurrentPrintTicketLevel
                == PrintTicketLevel.FixedDocumentPrintTicket)
            {
                PrintTicket printTicket = new PrintTicket();

                if (_firstDocumentPrintTicket <= 1)
                {
                    printTicket.PageOrientation = PageOrientation.Portrait;
                    printTicket.OutputColor = OutputColor.Monochrome;
                    _firstDocumentPrintTicket++;
                }
                else
                {
                    printTicket.PageOrientation = PageOrientation.Landscape;
                    printTicket.OutputColor = OutputColor.Color;
                }

                e.CurrentPrintTicket = printTicket;
            }
        }

        private XpsDocumentWriter GetPrintXpsDocumentWriter(PrintQueue pq)
        {
            // The writer targets the queue chosen in the dialog.
            XpsDocumentWriter xpsdw = PrintQueue.CreateXpsDocumentWriter(pq);

            return xpsdw;
        }

        /// <summary>
        /// Opens the package read-only from the same path that Run writes to and keeps it in
        /// _xpsDocActive for the running job. On any failure it shows a message box, where the
        /// stack trace becomes the caption, and returns null.
        /// </summary>
        private FixedDocumentSequence LoadFixedDocumentSequenceFromDocument()
        {
            try
            {
                // Open the XPS document using the XPS document path.
                string documentPath = _fontFolder;

                documentPath = documentPath + "\\" + _packageName;

                XpsDocument doc = new XpsDocument(documentPath, FileAccess.Read,
                     System.IO.Packaging.CompressionOption.NotCompressed);
                FixedDocumentSequence fixedDocSeq
                    = doc.GetFixedDocumentSequence();
                // The document stays open while printing uses the returned sequence, and is
                // closed when the async write completes.
                _xpsDocActive = doc;

                return fixedDocSeq;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ex.StackTrace);
            }

            return null;
        }

        /// <summary>
        /// Keeps the writer, attaches the completion and progress handlers, then starts the write;
        /// the handlers are attached before WriteAsync so that no event is missed.
        /// </summary>
        private void PrintMultipleFixedContentDocumentsAsync(XpsDocumentWriter xpsdw,
            FixedDocumentSequence fds)
        {
            // To track print jobs
            _xpsdwActive = xpsdw;
            xpsdw.WritingCompleted += new WritingCompletedEventHandler(AsyncPrintCompleted);
            xpsdw.WritingProgressChanged
                += new WritingProgressChangedEventHandler(AsyncPrintingProgress);
            // This returns at once. Completion and progress arrive through the handlers above;
            // completion closes the package.
            xpsdw.WriteAsync(fds);
        }

        /// <summary>
        /// Closes the package whatever the outcome of the write, since e is not checked. It also
        /// clears the field so that the document is closed only once.
        /// </summary>
        private void AsyncPrintCompleted(object sender, WritingCompletedEventArgs e)
        {
            if (_xpsDocActive != null)
            {
                _xpsDocActive.Close();
                _xpsDocActive = null;
            }
        }

        private void AsyncPrintingProgress(object sender, WritingProgressChangedEventArgs e)
        {
        }
    }
}
