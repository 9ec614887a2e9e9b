/*
 * Lets the user pick a data type from a checked list and edit an interval in minutes for it,
 * keeping the values in the detail dictionary keyed by the item text. Selecting an item loads its
 * interval into the spinner, and changing the spinner writes the number back into detail for the
 * selected item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MWS_Library
{
    public partial class DataSelectDetail : UserControl
    {

        public string MarketplaceId;
        public string MerchantId;
        /// <summary>
        /// 自動実行に科すFeed種類とその指定時間を保存
        /// dictionaryは始めから用意する形とする
        /// データ読み込みの段階でキーが存在しなければ、デフォルト値を割り当てる
        /// </summary>
        public Dictionary<string, int> detail;
        public DataSelectDetail(string MarketplaceId,string MerchantId)
        {
            InitializeComponent();
            this.MarketplaceId = MarketplaceId;
            this.MerchantId = MerchantId;

            detail = new Dictionary<string, int>();
        }
        /// <summary>
        /// コンストラクターで初期化しなかったため今の形に変更
        /// </summary>
        /// <param name="detail"></param>
        public void SetDetail(Dictionary<string, int> detail)   //ここでFeedと検索ゲートウエイとで大分変わる
        {
            // Replaces the dictionary by reference, so later edits made through the control show
            // up in the caller's dictionary.
            this.detail = detail;
        }

        public void AddDetail(string key, int value)
        {
            // Throws ArgumentException if the key is already present.
            detail.Add(key, value);
        }

        private void chkListDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            string FeedName = (string)chkListDataType.Items[chkListDataType.SelectedIndex];

            if (!detail.ContainsKey(FeedName))
            {
                // A type seen for the first time gets 30, the spinner's minimum, so a new type
                // starts at the lowest allowed interval.
                detail.Add(FeedName, 30);
                numericUpDown1.Value = detail[FeedName];
            }
            // Setting Value fires ValueChanged only when the number differs, and that handler
            // stores it back under the same key.
            numericUpDown1.Value = detail[FeedName];
        }

        private void DataSelectDetail_Load(object sender, EventArgs e)
        {

        }

        private void chkListDataType_ItemCheck(object sender, ItemCheckEventArgs e)
        {
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Index -1 means nothing is selected, so there is no key to update.
            if (chkListDataType.SelectedIndex < 0)
            {
                return;
            }
            string FeedName = (string)chkListDataType.Items[chkListDataType.SelectedIndex];
            if (detail.ContainsKey(FeedName))
            {
                // The spinner shows no decimal places, so the cast keeps the shown number, e.g. 45
                // stays 45.
                detail[FeedName] = (int)numericUpDown1.Value;
            }
            else
            {
                detail.Add(FeedName, (int)numericUpDown1.Value);
                numericUpDown1.Value = detail[FeedName];
            }

        }
    }
}
