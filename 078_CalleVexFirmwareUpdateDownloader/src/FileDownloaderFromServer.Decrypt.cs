using System;
using FUSCryptLib;

namespace CalleVex.FirmwareUpdate.Downloader
{
    public partial class FileDownloaderFromServer
    {
        /// <summary>
        /// Turns the downloaded file into its zip beside it; the crypt library's messages drive
        /// the progress, and its finish message starts the unzip.
        /// </summary>
        private void DecryptThread(object obj)
        {
            this._tmpZipFilePath = this._tmpFilePath + ".zip";

            this._crypt = new CryptMngr();
            this._crypt.Decrypt += new CryptEventHandler(this.crypt_Decrypt);
            this._crypt.CrcCheck += new CryptEventHandler(this.crypt_CrcCheck);
            this._crypt.DecryptFile(this._tmpFilePath, this._tmpZipFilePath);
        }
    }
}
