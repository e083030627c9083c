using System;

namespace CommonHelpers
{
    /// <summary>
    /// AllowMultiple lets one property carry several columns, for example the same property under
    /// different Option groups. CreatePropertyNamePairs makes one name pair per attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class CSVColumnAttribute : Attribute
    {
        /// <summary>
        /// CSVファイル出力時のカラム名
        /// </summary>
        public string Name;

        /// <summary>
        /// CSVファイル出力時のカラム順序
        /// </summary>
        public int Order = 0;

        /// <summary>
        /// CSV出力時の検索条件分け用オプション
        /// </summary>
        /// <example>
        /// 検索条件分けする場合
        ///
        /// 検索１用
        ///     [CSVColumn("AAA", Option = "S1")]
        ///     [CSVColumn("BBB", Option = "S1")]
        /// 検索２用
        ///     [CSVColumn("AAA", Option = "S2")]
        ///     [CSVColumn("CCC", Option = "S2")]
        ///
        /// CSVカラム名一覧取得時 ("S1") -> ["AAA", "BBB"]
        /// CSVカラム名一覧取得時 ("S2") -> ["AAA", "CCC"]
        ///
        /// Guiでの検索条件の表示はCSVカラム名によって列挙されるため
        /// 検索１ではBBB、検索２ではCCCによっての検索を行うことができるようようになります。
        /// 
        /// 
        /// もし同じようなレイアウトのCSVでボタンだけ違うようにしたいのであれば
        /// ShowSelectionList=falseにすることでGui上でのみ出力しないようにできます。
        /// 
        /// [CSVColumn("AAA", ShowSelectionList = false)]
        /// CSVカラム名一覧取得時(ShowSelectionList=false, Optionは指定によらず) -> ["AAA", ..]
        /// でGuiへの出力が無くなったCSV名を取得できます。
        /// 
        /// また、CSVファイルの出力も ShowSelectionList=falseの時は無視できます。
        /// なのでShowSelectionList=falseにしている所を消していくだけで
        /// ボタン数が異なる出力に対応できます。
        /// </example>
        public string Option;

        /// <summary>
        /// Gui画面に出力するかどうか
        /// </summary>
        public bool ShowSelectionList = true;

        /// <summary>
        /// CSVファイル出力時出力するかどうか
        /// </summary>
        public bool AutoSerialize = true;

        public CSVColumnAttribute() { }
        /// <summary>
        /// With the parameterless constructor Name stays null, yet the attribute still counts as a
        /// column and is listed as null by GetCSVColumnNameList.
        /// </summary>
        public CSVColumnAttribute(string name) { this.Name = name; }
    }
}
