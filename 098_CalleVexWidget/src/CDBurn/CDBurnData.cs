using System;
using System.Runtime.InteropServices;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// CD & DVDバーンで使用するデータ保持クラス定義ファイル
    /// </summary>
    public class CDBurnData
    {
        /// <summary>
        /// ファイル情報
        /// </summary>
        [ClassInterface(ClassInterfaceType.AutoDual)]
        [Guid("6327DFE7-9EBD-47fd-ADAA-8B444CF3CF1A")]
        public class FileItem
        {
            /// <summary>
            /// 絶対パス
            /// 例：C:\WINDOWS\inf\layout.inf
            /// </summary>
            public string FullSourcePath { get; set; }

            /// <summary>
            /// 相対パス
            /// 例：inf\layout.inf
            /// </summary>
            public string RelativePath { get; set; }

            /// <summary>
            /// ディスクに格納するパス情報
            /// 親ディレクトリ「\set_up」
            /// </summary>
            public string GeneratePath { get; set; }

            /// <summary>
            /// ファイル名
            /// 例：layout.inf
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// ファイルOR親ディレクトリフラグ
            /// </summary>
            public bool IsDirectory { get; set; }

            /// <summary>
            /// ファイルサイズ
            /// </summary>
            public ulong Size { get; set; }

            /// <summary>
            /// 書込時トラック数
            /// </summary>
            public int TrackCount { get; set; }

            /// <summary>
            /// 書込時トラック区間
            /// </summary>
            public int Length { get; set; }

            /// <summary>
            /// Every string property starts as an empty string rather than null, so callers can
            /// read Name or FullSourcePath without a null check. Size, TrackCount and Length start
            /// at zero.
            /// </summary>
            public FileItem()
            {
                // Callers fill these paths in after construction. The constructor only ensures
                // that none of them is null.
                this.FullSourcePath = string.Empty;
                this.RelativePath = string.Empty;
                this.GeneratePath = string.Empty;
                this.Name = string.Empty;
                this.IsDirectory = false;
                this.Size = 0;
                this.TrackCount = 0;
                this.Length = 0;
            }
        }

        /// <summary>
        /// SourceTree用アイテム
        /// </summary>
        public class HierarchicalItem
        {
            /// <summary>
            /// ヘッダ文字列
            /// </summary>
            public string Header { get; set; }
        }
    }
}
