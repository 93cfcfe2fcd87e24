/*
 * Transfer statuses; unlike its neighbours, Success comes first, so it is the default 0.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore {

	public enum TRANSFERSTATUS { Success, Ready, Transfer, Failed, ItemOverFlow, Battery, Cancel };
}
