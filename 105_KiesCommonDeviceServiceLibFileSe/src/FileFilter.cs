/*
 * Base for chained file conversion filters. Inputs arrive through AddParam, Do runs the
 * InParamCheck hook that subclasses override to throw on bad input, and results go to OutParams.
 * The filter flagged IsLastFilter calls the TransferFile delegate with the job and its produced
 * path. GetValidPathForEncrypt shortens over-long paths by byte count for the native calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Kies.Common.DeviceServiceLib.FileService
{
    /// <summary>
    /// One filter input or output: a type tag plus an untyped value that filters cast by position.
    /// </summary>
    public struct FilterParam
    {
        public ParamType paramType;
        public object param;

        public FilterParam(ParamType paramType, object param)
        {
            this.paramType = paramType;
            this.param = param;
        }
    }

    public class FileFilter
    {
        protected List<FilterParam> _inParams;        
        protected List<FilterParam> _outParams;
        public List<FilterParam> OutParams
        {
            get { return _outParams; }
        }
        public DoTransferFile TransferFile;
        public bool IsLastFilter
        {
            set;get;
        }
        public FileJob_ _FileJob;
        /// <summary>
        /// Filters append file names directly to this, so the trailing separator is required.
        /// </summary>
        public string TempFolderPath = Path.GetTempPath() + "Convert\\";
        public FileFilter() 
        {
            _inParams = new List<FilterParam>();   
            _outParams = new List<FilterParam>();
            IsLastFilter = false;
        }
        

        public void AddParam(FilterParam param)
        {
            _inParams.Add(param);
        }

        public virtual void Do()
        {
            InParamCheck();
        }


        protected virtual void InParamCheck()
        {
        }


        protected string GetValidPathForEncrypt(string filePath, int maxLength)
        {
            return GetValidPathForEncrypt(filePath, maxLength, true);
        }


        /// <summary>
        /// The byte budget is maxLength minus the extension's bytes (when includeExt) minus 3, and
        /// the extension is appended afterwards. A byte of 128 or more is copied together with the
        /// next byte as one two-byte character, so pairs are never split, and the loop stops when
        /// only one byte of budget is left. For example, 256 with .dcf gives 249 path bytes and at
        /// most 253 in total.
        /// </summary>
        protected string GetValidPathForEncrypt(string filePath, int maxLength, bool includeExt)
        {
            string retStr = string.Empty;
            string ret = string.Empty;

            string extFilename = Path.GetExtension(filePath);
            try
            {
                byte[] pathBytes = Encoding.Default.GetBytes(filePath);

                for (int i = 0, count = maxLength - (includeExt ? Encoding.Default.GetByteCount(extFilename) : 0) - 3; i < count; i++)
                {
                    if (pathBytes[i] < 128)
                        retStr += (char)pathBytes[i];
                    else
                    {
                        if (i + 1 >= count)
                            break;

                        retStr += Encoding.Default.GetString(new byte[] { pathBytes[i], pathBytes[i + 1] });
                        i++;
                    }
                }
            }
            catch (Exception)
            {
                retStr = filePath;
                extFilename = string.Empty;
            }
            finally
            {
                ret = retStr + extFilename;
            }

            return ret;

        }
    }
    
}
