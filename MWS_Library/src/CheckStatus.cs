/*
 * Keeps a list of CheckList entries, each pairing a tab name with its list of check names, and
 * looks them up by name. Both lookups scan in order with case-sensitive ordinal string equality
 * and stop at the first match, so with duplicate tab names only the first entry is ever found.
 */
using System.Collections.Generic;

namespace MWS_Library
{
    public class CheckStatus
    {
        public List<CheckList> Items { get; set; }
        public class CheckList
        {
            public string TabName { get; set; }

            public List<string> CheckNames { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CheckList()
            {
                CheckNames = new List<string>();

            }

            /// <summary>
            /// CheckNamesに存在するかを返す
            /// </summary>
            /// <param name="Name"></param>
            /// <returns></returns>
            public bool NameExists(string Name)
            {
                // A null Name matches only a null entry.
                foreach (string item in CheckNames)
                {
                    if (item == Name)
                    {
                        return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CheckStatus()
        {
            Items = new List<CheckList>();

        }

        /// <summary>
        /// TabNameに該当するCheckListがあるかを返す
        /// </summary>
        /// <param name="TabName"></param>
        /// <returns></returns>
        public bool TabExists(string TabName)
        {
            // Gives the same answer as GetCheckList(TabName) != null; an empty Items list yields
            // false.
            foreach (CheckList item in Items)
            {
                if (item.TabName == TabName)
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// TabNameに該当するCheckListを返す
        /// </summary>
        /// <param name="TabName"></param>
        /// <returns></returns>
        public CheckList GetCheckList(string TabName)
        {
            // Returns null when no tab matches, so callers should test TabExists first or check
            // the result.
            foreach (CheckList item in Items)
            {
                if (item.TabName == TabName)
                {
                    return item;
                }
            }
            return null;
        }


    }
}
