/*
 * Defines the PodCast widget's command set: a result enum, a name enum, and argument objects that
 * all derive from PodCastCommandArgs. Each derived constructor stamps its matching
 * PodCastCommandName, so a handler can switch on CommandName and then cast to the concrete type to
 * read the payload. Inputs arrive through constructor parameters. Properties the constructor
 * leaves unset, such as IsExist, ExistChannelInfo or CancelClose, are slots written after
 * construction. Results return on the same object through Result and ResultString, and optionally
 * through the ResultCalled event raised by CallResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalleVex.UI.Common;
using CalleVex.Widget.PodCast.ViewModel;

namespace CalleVex.Widget.PodCast.Commands
{
    /// <summary>
    /// PodCast Command 的執行結果
    /// </summary>
    public enum CommandResult
    {
        /// <summary>
        /// Success is the first member, so it is value 0 and the default: a freshly built
        /// PodCastCommandArgs reports Success until something assigns Fail.
        /// </summary>
        Success, // 執行成功
        Fail,    // 執行失敗
    }

    /// <summary>
    /// PodCast Command 的名稱
    /// </summary>
    public enum PodCastCommandName
    {
        /// <summary>
        /// AddChannel is value 0, so a bare PodCastCommandArgs built without a subclass carries
        /// this name unless CommandName is set explicitly.
        /// </summary>
        AddChannel,     // 加入一個Podcast 到收聽
        SetPage,        // 設定顯示畫面
        SelectChannel,  // 選擇一個Channel
        Download,       // 下載一個Post
        PlayPostItem,   // 播放一個Post
        CheckGroupExist,// 檢查指定的Group名稱是否已經存在了
        IsURLExist,     // 回傳指定的 URL 是否已存在 
        IsURLAvailable, // 回傳指定的 URL 是否Podcast專用
        CreateAddChannelVM,
        AddGroup,
        CheckGroup,
        UpdateAllChannels, // UpdateAllChannels
        DownloadSetting, // DownloadSetting
        ExportChannelList, // ExportChannelList
        ImportChannelList, // ImportChannelList
        ChangedPosition,
        GroupRename,

        Delete, // 刪除
        Update, // 更新Channe
        CancelSubscription, // 取消訂閱 Channe
        Subscription, // 重新訂閱
        ReadContents,
        UnReadContents,
        BurnCDData, // BurnCDData
        BurnCDAudio,
        ChannelInfo,
        IsNewChannel,
        CancelDownload, // CancelDownload
        BurnCDOpen,
        SendToDeviceOpen,
        SendToDevice,
        ModifyChannel,
        /// <summary>
        /// Paired with GetNewGroupNameArgs, whose NewGroupName starts null and is filled after
        /// construction.
        /// </summary>
        GetNewGroupName,
        
        PreviewClose,
        Close, // 關閉 Channe
    }
    
    /// <summary>
    /// 命令執行時的參數
    /// </summary>
    public class PodCastCommandArgs
    {
        /// <summary>
        /// 執行此命令後得到的結果
        /// </summary>
        public CommandResult Result { get; set; }
        /// <summary>
        /// Text companion to Result; nothing in these classes assigns it, so it stays null until a
        /// handler sets it.
        /// </summary>
        public string ResultString { get; set; }
        /// <summary>
        /// 執行此命令的種類
        /// </summary>
        public PodCastCommandName CommandName { get; set; }

        /// <summary>
        /// Untyped extra payload; readers must cast it, and it is null unless assigned.
        /// </summary>
        public Object TemporaryArgument { get; set; }

        /// <summary>
        /// Handlers run only when CallResult is invoked; setting Result alone does not raise this
        /// event.
        /// </summary>
        public event Action<PodCastCommandArgs> ResultCalled;
        /// <summary>
        /// Raises ResultCalled with the given args, which need not be this instance; with no
        /// handler attached the call does nothing.
        /// </summary>
        public void CallResult(PodCastCommandArgs args)
        {
            if (ResultCalled != null)
            {
                ResultCalled(args);
            }
        }
        
    }

    /// <summary>
    /// Takes no input; the constructor leaves NewGroupName null, so it is a slot filled after
    /// construction.
    /// </summary>
    public class GetNewGroupNameArgs : PodCastCommandArgs
    {
        public String NewGroupName { get; set; }
        public GetNewGroupNameArgs()
        {
            CommandName = PodCastCommandName.GetNewGroupName;
        }
    }
    /// <summary>
    /// Target holds the items to send and Device the destination; Device stays null when the
    /// one-argument constructor is used.
    /// </summary>
    public class SendToDeviceArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public DeviceItemMgr Device { get; set; }
        public SendToDeviceArgs(IList target) 
        {
            CommandName = PodCastCommandName.SendToDevice;
            Target = target;
        }
        /// <summary>
        /// Chains to the one-argument constructor first, so CommandName and Target are set before
        /// Device.
        /// </summary>
        public SendToDeviceArgs(IList target, DeviceItemMgr device) : this(target)
        {
            Device = device;
        }
    }

    public class SendToDeviceOpenArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public SendToDeviceOpenArgs(IList target)
        {
            CommandName = PodCastCommandName.SendToDeviceOpen;
            Target = target;
        }
    }
    public class BurnCDOpenArgs : PodCastCommandArgs
    {
        public IList Target { get; set;}
        public BurnCDOpenArgs(IList target)
        {
            CommandName = PodCastCommandName.BurnCDOpen;
            Target = target;
        }
    }
    public class CancelDownloadArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public CancelDownloadArgs(IList target)
        {
            CommandName = PodCastCommandName.CancelDownload;
            Target = target;
        }
    }
    /// <summary>
    /// Unlike most args here, Target is a single channel rather than a list.
    /// </summary>
    public class ChannelInfoArgs : PodCastCommandArgs
    {
        public PodCastChannelInfo Target { get; set; }
        public ChannelInfoArgs(PodCastChannelInfo target)
        {
            CommandName = PodCastCommandName.ChannelInfo;
            Target = target;
        }
    }
    public class BurnCDAudioArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public BurnCDAudioArgs(IList target)
        {
            CommandName = PodCastCommandName.BurnCDAudio;
            Target = target;
        }
    }
    public class BurnCDDataArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public BurnCDDataArgs(IList target)
        {
            CommandName = PodCastCommandName.BurnCDData;
            Target = target;
        }
    }
    public class UnReadContentsArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public UnReadContentsArgs(IList target)
        {
            CommandName = PodCastCommandName.UnReadContents;
            Target = target;
        }
    }
    public class ReadContentsArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public ReadContentsArgs(IList target)
        {
            CommandName = PodCastCommandName.ReadContents;
            Target = target;
        }
    }
    public class SubscriptionArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public SubscriptionArgs(IList target)
        {
            CommandName = PodCastCommandName.Subscription;
            Target = target;
        }
    }
    public class CancelSubscriptionArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }       
        public CancelSubscriptionArgs(IList target)
        {
            CommandName = PodCastCommandName.CancelSubscription;
            Target = target;
        }
    }
    public class DeleteArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public DeleteArgs(IList target)
        {
            CommandName = PodCastCommandName.Delete;
            Target = target;
        }
    }
    /// <summary>
    /// ImportChannelList, ExportChannelList, DownloadSetting and UpdateAllChannels args carry
    /// nothing beyond the base properties; only CommandName tells them apart.
    /// </summary>
    public class ImportChannelListArgs : PodCastCommandArgs
    {
        public ImportChannelListArgs()
        {
            CommandName = PodCastCommandName.ImportChannelList;
        }
    }
    public class ExportChannelListArgs : PodCastCommandArgs
    {
        public ExportChannelListArgs()
        {
            CommandName = PodCastCommandName.ExportChannelList;
        }
    }
    public class DownloadSettingArgs : PodCastCommandArgs
    {
        public DownloadSettingArgs()
        {
            CommandName = PodCastCommandName.DownloadSetting;
        }
    }
    public class UpdateAllChannelseArgs : PodCastCommandArgs
    {
        public UpdateAllChannelseArgs()
        {
            CommandName = PodCastCommandName.UpdateAllChannels;
        }
    }
    public class UpdateArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public UpdateArgs(IList target)
        {
            CommandName = PodCastCommandName.Update;
            Target = target;
        }
    }
    /// <summary>
    /// Target lists the items being moved; OneDepthIndex and TwoDepthIndex are stored as given with
    /// no range check, so any validation falls to the handler.
    /// </summary>
    public class ChangedPositionArgs : PodCastCommandArgs
    {
        public IList Target { get; set; }
        public int OneDepthIndex { get; set; }
        public int TwoDepthIndex { get; set; }

        public ChangedPositionArgs(IList targer, int oneDepthIndex, int twoDepthIndex)
        {
            CommandName = PodCastCommandName.ChangedPosition;
            Target = targer;
            OneDepthIndex = oneDepthIndex;
            TwoDepthIndex = twoDepthIndex;
        }
    }
    /// <summary>
    /// Carries the group and the requested name; nothing here checks that the name differs from the
    /// current one or is unused.
    /// </summary>
    public class GroupRenameArgs : PodCastCommandArgs
    {
        public PodCastGroupInfo GroupInfo { get; set; }
        public String NewGroupName { get; set; }
        public GroupRenameArgs(PodCastGroupInfo groupInfo, String newGroupName)
        {
            CommandName = PodCastCommandName.GroupRename;
            GroupInfo = groupInfo;
            NewGroupName = newGroupName;

        }
    }
    public class AddGroupArgs : PodCastCommandArgs
    {
        public String GroupName { get; set; }
        public Boolean IsNew { get; set; }

        #region "Constructor" 

        /// <summary>
        /// Defaults IsNew to false, so new AddGroupArgs(name) is the same as new AddGroupArgs(name,
        /// false).
        /// </summary>
        public AddGroupArgs(String groupName) 
            : this(groupName, false)
        {
        }

        public AddGroupArgs(String groupName, Boolean isNew)
        {
            CommandName = PodCastCommandName.AddGroup;
            GroupName = groupName;
            IsNew = isNew;
        }
        #endregion
    }
    /// <summary>
    /// The constructor leaves AddChannelVM null; it is filled after construction.
    /// </summary>
    public class CreateAddChannelVMArgs : PodCastCommandArgs
    {
        public AddChannelVM AddChannelVM { get; set; }
        public CreateAddChannelVMArgs()
        {
            CommandName = PodCastCommandName.CreateAddChannelVM;
        }
    }
    /// <summary>
    /// Stores the passed channel as NewChannelInfo, the same property that IsNewChannelArgs leaves
    /// empty for later filling.
    /// </summary>
    public class ModifyChannelArgs : PodCastCommandArgs
    {
        public PodCastChannelInfo NewChannelInfo { get; set; }
        public ModifyChannelArgs(PodCastChannelInfo channelInfo)
        {
            CommandName = PodCastCommandName.ModifyChannel;
            NewChannelInfo = channelInfo;
        }
    }
    /// <summary>
    /// Takes no input; NewChannelInfo starts null and is filled after construction.
    /// </summary>
    public class IsNewChannelArgs : PodCastCommandArgs
    {
        public PodCastChannelInfo NewChannelInfo { get; set; }
        public IsNewChannelArgs()
        {
            CommandName = PodCastCommandName.IsNewChannel;
        }
    }
    /// <summary>
    /// GroupName is the query; IsExist starts false, so a handler that never sets it leaves the
    /// answer as not existing.
    /// </summary>
    public class CheckGroupExistArgs : PodCastCommandArgs
    {
        public String GroupName { get; set; }
        
        public Boolean IsExist { get; set; }
        
        public CheckGroupExistArgs(String groupName)
        {
            CommandName = PodCastCommandName.CheckGroupExist;
            GroupName = groupName;
        }
    }
    /// <summary>
    /// URL is the query; ExistChannelInfo stays null unless a handler assigns the matching channel.
    /// </summary>
    public class IsURLExistArgs : PodCastCommandArgs
    {
        public String URL { get; set; }
        
        public PodCastChannelInfo ExistChannelInfo { get; set; }
        
        public IsURLExistArgs(String url)
        {
            CommandName = PodCastCommandName.IsURLExist;
            URL = url;
        }
    }
    /// <summary>
    /// This type has no answer property of its own, so any verdict on the URL has to come back
    /// through the base Result or ResultString.
    /// </summary>
    public class IsURLAvailableArgs : PodCastCommandArgs
    {
        public String URL { get; set; }
        public IsURLAvailableArgs(String url)
        {
            CommandName = PodCastCommandName.IsURLAvailable;
            URL = url;
        }
    }
    /// <summary>
    /// The argument of AddChannel 命令 
    /// </summary>
    public class AddChannelArgs : PodCastCommandArgs
    {
        /// <summary>
        /// Used for AddChannel Command.
        /// </summary>
        public PodCastChannelInfo ChannelInfo { get; set; }

        public AddChannelArgs(PodCastChannelInfo channelInfo)
        {
            CommandName = PodCastCommandName.AddChannel;
            ChannelInfo = channelInfo;
        }
    }

    /// <summary>
    /// The argument of SetPage 命令
    /// </summary>
    public class SetPageArgs : PodCastCommandArgs
    {
        /// <summary>
        /// 要顯示的頁面, used for SetPage Command
        /// </summary>
        public PageType Page { get; set; }

        public SetPageArgs(PageType page)
        {
            CommandName = PodCastCommandName.SetPage;
            Page = page;
        }
    }
    /// <summary>
    /// Takes a list of posts, whereas PlayPostItemArgs takes a single PodCastPostItem.
    /// </summary>
    public class DownloadArgs : PodCastCommandArgs
    {
        public IList PostItem { get; set; }
        public DownloadArgs(IList postItem)
        {
            CommandName = PodCastCommandName.Download;
            PostItem = postItem;
        }
    }
    public class PlayPostItemArgs : PodCastCommandArgs
    {
        /// <summary>
        /// 要播放的 Post Item, used for PlayPostItem Command
        /// </summary>
        public PodCastPostItem PostItem { get; set; }

        public PlayPostItemArgs(PodCastPostItem postItem)
        {
            CommandName = PodCastCommandName.PlayPostItem;
            PostItem = postItem;
        }
    }

    public class SelectChannelArgs : PodCastCommandArgs
    {
        public PodCastChannelInfo ChannelInfo { get; set; }

        public SelectChannelArgs(PodCastChannelInfo channelInfo)
        {
            CommandName = PodCastCommandName.SelectChannel;
            ChannelInfo = channelInfo;
        }
    }

    /// <summary>
    /// The argument of PreviewClose 命令
    /// </summary>
    public class PreviewCloseArgs : PodCastCommandArgs
    {
        /// <summary>
        /// used to indicate if this PreviewClose operation been cancel
        /// </summary>
        public Boolean CancelClose { get; set; }

        public PreviewCloseArgs()
        {
            CommandName = PodCastCommandName.PreviewClose;
        }
    }

    /// <summary>
    /// The argument of Close 命令
    /// </summary>
    public class CloseArgs : PodCastCommandArgs
    {
        /// <summary>
        /// Unlike PreviewCloseArgs, this type has no CancelClose slot.
        /// </summary>
        public CloseArgs()
        {
            CommandName = PodCastCommandName.Close;
        }
    }
}
