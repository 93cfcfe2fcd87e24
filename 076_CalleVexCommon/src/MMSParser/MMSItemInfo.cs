namespace CalleVex.Common.MMSParser
{
    /// <summary>
    /// 사용안함!. DLL 함수 참조 을 위해 선언함
    /// C# 참조 : not use.. using dll function parameter
    /// </summary>
    public struct MMSItemInfo
    {
        public int id;

        // MLMSMIME에 따른 파일 타입. 
        public uint type;

        public uint charset;

        public uint size;

        public string fileName;
    }
}
