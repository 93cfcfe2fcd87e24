using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace CalleVex.Widget.DLNA.ViewModels
{
    // 메모리에 ContentViewModel을 저장하기 위해서 
    // https://msdn.microsoft.com/en-us/library/ms229752(v=vs.110).aspx
    [Serializable]
    public class DMRList : ObservableCollection<DMRElement>
    {
    }
}
