/*
 * Checks three memo rules by assertion alone. Clone gives a copy that later edits to the source
 * list and its items do not reach. VisualContent picks Content or the voice file's extension by
 * MemoType. UpdateMemoQuery builds SQL text that doubles single quotes and sets CREATE_DATE only
 * when its flag is true.
 */
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Widget.Memo.Tests
{
    // The memo data the memo widget keeps: the original copy it reverts to, the text it lists, the
    // update it sends to the device.
    public class MemoDataTests
    {
        [Fact]
        public void OriginalCopyIsNotChangedByEditingTheList()
        {
            MemoItems items = new MemoItems();
            items.Items.Add(new MemoItem { MemoType = MemoEnumType.H_MODE_TEXT_MEMO, Content = "milk", RecordID = 3 });

            // Changing item 0 and adding an item after this line proves the clone holds its own
            // item objects, not the source's.
            MemoItems original = items.Clone() as MemoItems;
            items.Items[0].Content = "bread";
            items.Items.Add(new MemoItem());

            Assert.Single(original.Items);
            Assert.Equal("milk", original.Items[0].Content);
            Assert.Equal(3, original.Items[0].RecordID);
        }

        [Fact]
        public void ListedTextIsContentForTextMemoAndExtensionForVoiceMemo()
        {
            Assert.Equal("call Ann", new MemoItem { MemoType = MemoEnumType.H_MODE_TEXT_MEMO, Content = "call Ann" }.VisualContent);
            Assert.Equal("amr", new MemoItem { MemoType = MemoEnumType.B_MODE_VOICE_MEMO, VoiceName = "rec.01.amr" }.VisualContent);
        }

        [Fact]
        public void UpdateQueryEscapesQuotesAndKeepsDateOnlyWhenSupported()
        {
            MemoItem item = new MemoItem { Content = "it's", RecordID = 7, CreateDate = "2010-01-02" };

            // With the flag false the date assignment drops out but its leading space stays, hence
            // two spaces after set.
            Assert.Equal("Update MEMOS set CREATE_DATE = '2010-01-02', DETAIL = 'it''s' where id = 7", MemoItem.UpdateMemoQuery(item, true));
            Assert.Equal("Update MEMOS set  DETAIL = 'it''s' where id = 7", MemoItem.UpdateMemoQuery(item, false));
        }
    }
}
