using System;

namespace MME
{
	#region Enums

	/// <summary>
	/// 作業モード
	/// </summary>
	public enum Mode
	{
		/// <summary>
		/// テキスト作成モード
		/// </summary>
		Text ,
		/// <summary>
		/// 罫線作成モード
		/// </summary>
		Line ,
		/// <summary>
		/// (上)区切線作成モード
		/// </summary>
		LineB,
		/// <summary>
		/// (下)区切線作成モード
		/// </summary>
		LineC
	}

	/// <summary>
	/// 矩形編集時のコマンド
	/// </summary>
	public enum LayoutMode
	{
		/// <summary>
		/// テキストモード
		/// </summary>
		Text,
		/// <summary>
		/// 垂直罫線
		/// </summary>
		VerticalLine,
		/// <summary>
		/// 水平罫線
		/// </summary>
		HorizontalLine,
		/// <summary>
		/// 左右中央罫線
		/// </summary>
		Pattern,
		/// <summary>
		/// 矩形選択ツール
		/// </summary>
		Rectangle,
	}

	/// <summary>
	/// 帯線のタイプ
	/// </summary>
	public enum LineType
	{
		/// <summary>
		/// 垂直タテ方向・中央に配置
		/// </summary>
		VerticalTop,
		/// <summary>
		/// 垂直タテ方向・行の上に配置
		/// </summary>
		VerticalMiddle,
		/// <summary>
		/// 垂直タテ方向・行の下に配置
		/// </summary>
		VerticalBottom,
		/// <summary>
		/// 水平ヨコ線
		/// </summary>
		Horizontal,

		/// <summary>
		/// フリー文字の線
		/// </summary>
		Custom
	}

	/// <summary>
	/// 線の太さ
	/// </summary>
	public enum LineWeight
	{
		/// <summary>
		/// One-line rule drawn with thin characters.
		/// </summary>
		Single,
		/// <summary>
		/// Heavy rule characters.
		/// </summary>
		Double,
		/// <summary>
		/// The same CustomLineString is used for both horizontal and vertical lines.
		/// </summary>
		Custom
	}

	
	/// <summary>
	/// 水平帯線の位置指定
	/// </summary>
	public enum Parts
	{
		/// <summary>
		/// Positions on the four sides.
		/// </summary>
		Top,
		Bottom,
		Left,
		Right
	}

	#endregion

	#region License
	/// <summary>
	/// 利用ライセンスの有効期限
	/// </summary>
	public enum LicenceSpan
	{
		/// <summary>
		/// 一度きり
		/// </summary>
		Once,
		/// <summary>
		/// ３日間
		/// </summary>
		ThreeDays,
		/// <summary>
		/// 一週間
		/// </summary>
		Week,
		/// <summary>
		/// 一ヶ月
		/// </summary>
		Month,
		/// <summary>
		/// 無制限
		/// </summary>
		Unlimited
	}
	#endregion

	/// <summary>
	/// 改行の種別を示す
	/// </summary>
	public enum BreakType
	{
		/// <summary>
		/// 連続読みの改行 
		/// </summary>
		Kanji,
		/// <summary>
		/// /で行を切る指定
		/// </summary>
		Slash,
		/// <summary>
		/// ・で行を切る指定
		/// </summary>
		Dot,
		/// <summary>
		/// その他の指定
		/// </summary>
		Other
	}

	/// <summary>
	/// 和暦選択指定
	/// </summary>
	public enum YearType
	{
		/// <summary>
		/// Year display styles: Grg for two Gregorian forms, Jpn for two Japanese era forms.
		/// </summary>
		Grg4,
		Grg2,
		JpnK,
		jpnA
	}
	/// <summary>
	/// 年月日表記の指定
	/// </summary>
	public enum DispType
	{
		/// <summary>
		/// Which parts of a date are shown: year-month-day, year-month, or month-day.
		/// </summary>
		YMD,YM,MD
	}

	/// <summary>
	/// Used by SetRowAlign. Left removes all leading padding.
	/// </summary>
	public enum TextAlign
	{
		Left,
		Right,
		Center
	}

	/// <summary>
	/// Text encodings offered for saving or loading.
	/// </summary>
	public enum EncodingType
	{
		ANSI,
		ASCII,
		Unicode,
		BigEndianUnicode,
		UTF7,
		UTF8
	}

}
