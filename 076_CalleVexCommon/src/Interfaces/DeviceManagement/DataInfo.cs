using System.Dynamic;

namespace CalleVex.Common.Interfaces.DeviceManagement
{
    public class DataFieldInfo
    {
        public TagType tagType;
        public string name;
        public int count;
        public string dataType;
        public string value;
        public string charset;
        public int maxLength;
    }

    public class EnumElement
    {
        public string name;
        public string value;
        public string type;
    }

    public class EnumInfo
    {
        public string name;
        public int count;
        public EnumElement[] elements;

        public EnumInfo(int nCount)
        {
            name = "";
            count = 0;

            elements = new EnumElement[nCount];
            for (int i = 0; i < nCount; ++i)
            {
                elements[i] = new EnumElement();
            }
        }
    }

    public class CommunicationInfo
    {
        public string command;        
    }
}
