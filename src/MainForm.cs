/*
 * Runs the main window of a fixed-width text layout editor: a TextGrid placed inside panel1 does
 * the editing, and the menus, toolbar and a rebuilt context menu pass user actions on to it.
 * Startup goes through the constructor (controls, grid, find and line forms) and then Load
 * (licence check, settings file, optional initial project, library file or built-in defaults,
 * menus and status bar). Projects, settings and the library are each XML files written with
 * XmlTextWriter and read back by scanning element names with XmlTextReader. isChange is raised by
 * grid text changes and cleared after loads and saves, and QuitProc consults it before new, open,
 * quit and close. Closed writes the settings and the library back.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MME
{
	/// <summary>
	/// MainForm の概要の説明です。
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		// アプリケーションのタイトル

		private const string APP_TITLE = "「メル友」";

		#region -- ツールバーボタンのインデックス値 --

		/// <summary>
		/// Each value is the button's position in toolBar.Buttons as added in InitializeComponent;
		/// separators sit at 4, 9, 11 and 15 and get no constant. toolBar_ButtonClick and the Mode
		/// setter index by these values, so adding or reordering buttons means renumbering them.
		/// </summary>
		private const int NEW_PROJECT = 0; // プロジェクトの新規作成
		private const int OPEN_PROJECT = 1; // プロジェクトを開く
		private const int SAVEPROJECT = 2; // プロジェクトの上書き保存
		private const int SAVE_TEXT = 3; // テキストファイルに保存
		private const int TEXT_MODE = 5; // テキストモード
		private const int LINE_MODE = 6; // 罫線にに通常の線
		private const int BLINE_MODE = 7; // 罫線に太い線
		private const int CLINE_MODE = 8; // 罫線にカスタム線
		private const int LINE_EDGE = 10; // 罫線の端
		private const int ALIGN_LEFT = 12; // 左揃え
		private const int ALIGN_CENTER = 13; // 中央揃え
		private const int ALIGN_RIGHT = 14; // 右揃え
		private const int HELP = 16; // ヘルプ

		#endregion

		/// <summary>
		/// Built in InitializeTextGrid rather than by the designer, and added to panel1 there;
		/// every handler below assumes it exists.
		/// </summary>
		private TextGrid textGrid;

		#region -- 変数宣言 --

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuText;
		/// <summary>
		/// Shared by text and HTML export: SaveTextAction and SaveHtmlAction each reset DefaultExt,
		/// Filter and Title before showing it.
		/// </summary>
		private System.Windows.Forms.SaveFileDialog saveTextDialog; // テキスト保存ファイルダイアログ
		private System.Windows.Forms.SaveFileDialog saveProjectDialog; // プロジェクト保存ファイルダイアログ
		private System.Windows.Forms.MenuItem menuSave;
		private System.Windows.Forms.MenuItem menuTool;
		private System.Windows.Forms.MenuItem menuOption;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuSaveAs;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuQuit;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuPage;
		private System.Windows.Forms.MenuItem menuPrint;
		private System.Windows.Forms.MenuItem menuVisual;
		private System.Windows.Forms.MenuItem menuFont;
		private System.Windows.Forms.MenuItem menuUndo;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuCut;
		private System.Windows.Forms.MenuItem menuCopy;
		private System.Windows.Forms.MenuItem menuPaste;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuFind;
		private System.Windows.Forms.MenuItem menuNext;
		private System.Windows.Forms.MenuItem menuAll;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuDate;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuAbout;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuLarge;
		private System.Windows.Forms.MenuItem menuMiddle;
		private System.Windows.Forms.MenuItem menuSmall;
		private System.Windows.Forms.MenuItem menuRedo;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuLayout;
		private System.Windows.Forms.MenuItem menuMode;
		private System.Windows.Forms.MenuItem menuModText;
		private System.Windows.Forms.MenuItem menuModLineB;
		private System.Windows.Forms.MenuItem menuModLine;
		private System.Windows.Forms.MenuItem menuPattern;
		private System.Windows.Forms.MenuItem menuModLineC;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel spanelPosition;
		private System.Windows.Forms.StatusBarPanel spanelMarginLeft;
		private System.Windows.Forms.StatusBarPanel spanelCharCount;
		private System.Windows.Forms.StatusBarPanel spanelEncoding;
		private System.Windows.Forms.OpenFileDialog openProjectDialog;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem menuHeaderFooter;
		private System.Windows.Forms.MenuItem menuInsHeader;
		private System.Windows.Forms.MenuItem menuInsFooter;
		private System.Windows.Forms.MenuItem menuEditHeader;
		private System.Windows.Forms.MenuItem menuEditFooter;
		private System.Windows.Forms.MenuItem menuCustomLine;
		private System.Windows.Forms.MenuItem menuSelectLine;
		private System.Windows.Forms.MenuItem menuEditLine;
		private System.Windows.Forms.MenuItem menuInsPattern;
		private System.Windows.Forms.MenuItem menuEditPattern;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem menuInsDate;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarLeft;
		private System.Windows.Forms.ToolBarButton toolBarCenter;
		private System.Windows.Forms.ToolBarButton toolBarRight;
		private System.Windows.Forms.MenuItem menuDateFormat;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton toolBarNewPrj;
		private System.Windows.Forms.ToolBarButton toolBarOpenPrj;
		private System.Windows.Forms.ToolBarButton toolBarSavePrj;
		private System.Windows.Forms.ToolBarButton toolBarSaveText;
		private System.Windows.Forms.ToolBarButton toolBarTextMode;
		private System.Windows.Forms.ToolBarButton toolBarLineMode;
		private System.Windows.Forms.ToolBarButton toolBarBLineMode;
		private System.Windows.Forms.ToolBarButton toolBarCLineMode;
		private System.Windows.Forms.ToolBarButton toolBarHelp;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarLineEdge;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.MenuItem menuHtml;
		/// <summary>
		/// The cmenu items are copies made by InitializeContextMenu, which replaces all of them on
		/// every popup of either menu.
		/// </summary>
		private System.Windows.Forms.MenuItem cmenuMode;
		private System.Windows.Forms.MenuItem cmenuAngle;
		private System.Windows.Forms.MenuItem cmenuSelectLine;
		private System.Windows.Forms.MenuItem cmenuInsPattern;
		private System.Windows.Forms.MenuItem cmenuSeparator1;
		private System.Windows.Forms.MenuItem cmenuUndo;
		private System.Windows.Forms.MenuItem cmenuRedo;
		private System.Windows.Forms.MenuItem cmenuSeparator2;
		private System.Windows.Forms.MenuItem cmenuCut;
		private System.Windows.Forms.MenuItem cmenuCopy;
		private System.Windows.Forms.MenuItem cmenuPaste;
		private System.Windows.Forms.MenuItem cmenuDelete;
		private System.Windows.Forms.MenuItem cmenuSeparator3;
		private System.Windows.Forms.MenuItem cmenuAll;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ContextMenu contextMenu;

		#endregion

		/// <summary>
		/// Passes when Licence.ManageLicence succeeds. Otherwise LicenceForm is shown with the
		/// returned error code, and the check passes only if that dialog closes with OK and reports
		/// IsOK; MainForm_Load exits the application on false.
		/// </summary>
		private bool CheckLicence(string appPath)
		{
			int errCode;
			if( Licence.ManageLicence(appPath, out errCode) == false )
			{
				LicenceForm f = new LicenceForm(errCode);
				DialogResult ret = f.ShowDialog(this);
				if( ret != DialogResult.OK || f.IsOK == false )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Bare file names here; both constructors prefix them with the application folder and a
		/// backslash before Load reads them.
		/// </summary>
		private string LibraryPath = "Library.xml"; // ライブラリファイル
		private string SettingsPath = "MMEditor.settings"; // 設定ファイル
		/// <summary>
		/// Empty means the project has no file yet, which sends SaveProjectAction to SaveAs.
		/// </summary>
		private string ProjectPath = ""; // プロジェクトファイル
		/// <summary>
		/// Suggested names for the export dialogs; after a project is opened or saved they hold
		/// only the file name with the new extension, so a project memo.mprj suggests memo.txt.
		/// </summary>
		private string TextPath = ""; // テキストファイル
		private string HtmlPath = ""; // Htmlファイル
		/// <summary>
		/// Count of spaces put in front of every row in text and HTML output; 3 turns row ab into
		/// three spaces followed by ab. Saved in both the project and the settings.
		/// </summary>
		private int MarginLeft = 0; // テキスト出力時の余白

		// カスタム罫線のリストを格納したArrayList
		private ArrayList CustomLines = new ArrayList(); // カスタム罫線リスト

		// パターンのリストを格納したArrayList
		private ArrayList Patterns = new ArrayList(); // パターンリスト

		/// <summary>
		/// Chooses the encoding of the text and HTML exports only; project, settings and library
		/// files are written with the StreamWriter default, UTF-8.
		/// </summary>
		private EncodingType EncodingType = EncodingType.ANSI; // エンコードタイプ
		/// <summary>
		/// Raised by textGrid_TextChanged and cleared after loads, saves and a QuitProc that
		/// returns true; only this flag decides whether QuitProc asks to save.
		/// </summary>
		private bool isChange = false; // 変更状態

		// ヘッダーとフッター
		private string Header = "----------\n  Header  \n----------";
		/// <summary>
		/// Header and footer are stored in both the project and the settings file. Load reads the
		/// settings before the initial project, so a project's own header and footer replace the
		/// remembered ones.
		/// </summary>
		private string Footer = "----------\n  Footer  \n----------";

		// アプリケーションパス
		private string AppPath = "";

		// プロジェクト名
		private string initFileName = "";
		/// <summary>
		/// Both constructors replace this through ProjectName, so the title bar shows unknown from
		/// the start.
		/// </summary>
		private string projectName = "タイトルなし";
		
		/// <summary>
		/// Date insertion options used by menuInsDate_Click and edited through DateForm;
		/// BreakString is used only when BreakType is Other. Saved in project and settings.
		/// </summary>
		private YearType YearType = YearType.Grg4;
		private BreakType BreakType = BreakType.Kanji;
		private DispType DispType = DispType.YMD;
		private string BreakString = "";
		/// <summary>
		/// Backing field of the Mode property; textGrid_ModeChanged updates menus and buttons but
		/// not this field.
		/// </summary>
		private Mode mode = Mode.Text;

		#region -- プロジェクト名プロパティ --

		/// <summary>
		/// The setter keeps the window title in step: the name memo gives memo, a dash, then
		/// APP_TITLE.
		/// </summary>
		private string ProjectName
		{
			get
			{
				return projectName;
			}
			set
			{
				projectName = value;
				this.Text = projectName + " - "+APP_TITLE;
			}
		}

		#endregion -- プロジェクト名プロパティ --

		#region -- 文字エンコード変換 --

		/// <summary>
		/// Turns the string into UTF-8 bytes, converts those into dstEncoding and decodes the
		/// result, so characters dstEncoding cannot hold come back as that encoding's replacement
		/// text, for example question marks with Encoding.ASCII.
		/// </summary>
		private string ConvertEncoding(string targetString, Encoding dstEncoding)
		{
			// 文字列をByte配列化する
			Encoding srcEncoding = Encoding.UTF8;
			byte[] bytes = srcEncoding.GetBytes(targetString);
			// エンコード変換
			byte[] dstBytes = Encoding.Convert(srcEncoding, dstEncoding , bytes);
			// デコードして、結果を返す
			return dstEncoding.GetString(dstBytes);
		}

		#endregion -- 文字エンコード変換 --

		#region -- パネルサイズ変更時、テキストグリッドの位置調整 --

		/// <summary>
		/// パネルサイズ変更時、テキストグリッドの位置調整
		/// </summary>
		private void AdjustTextGridLocation()
		{
			// Centres the grid in the panel: a 492-pixel panel and a 400-pixel grid give x = 46. A
			// grid wider than the panel would give a negative x, so x is pinned to 0 and the
			// panel's scrolling takes over.
			int x = (panel1.Width - textGrid.Width)/2;
			if( x < 0 )
				x = 0;
			// The grid always sits 10 pixels below the panel top.
			textGrid.Location = new Point(x, 10);
			// label1 is kept on the same rectangle as the grid; InitializeTextGrid brings the grid
			// to the front, so the label lies behind it.
			label1.Location = textGrid.Location;
			label1.Size = textGrid.Size;
		}

		#endregion

		#region -- テキストグリッドの初期化 --

		/// <summary>
		/// テキストグリッドの初期化
		/// </summary>
		private void InitializeTextGrid()
		{
			// Reuses a grid that already exists, but the event handlers, the panel entry and
			// lineForm are set up on every call; each constructor calls this exactly once.
			if( textGrid == null)
			{
				this.textGrid = new TextGrid();
			}

			// テキストグリッドの位置調整
			AdjustTextGridLocation(); // テキストグリッドの位置調整

			textGrid.LayoutMode = LayoutMode.Text;
			// Leaves 25 pixels of the panel below the grid; anchoring to top and bottom then lets
			// the height follow the panel when the window resizes.
			textGrid.Height = panel1.Height - 25;
			textGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;

			// イベントハンドラの組込み
			textGrid.TextChanged += new System.EventHandler(textGrid_TextChanged);
			textGrid.SelectionChanged += new System.EventHandler(textGrid_SelectionChanged);
			textGrid.SizeChanged += new EventHandler(textGrid_SizeChanged);
			textGrid.ModeChanged +=new TextGrid.ModeChangedEventHandler(textGrid_ModeChanged);
			// label1 is already in the panel from the designer; BringToFront keeps the grid on top
			// of it.
			panel1.Controls.Add(textGrid);
			textGrid.BringToFront();
			// The context menu is assigned empty and filled by InitializeContextMenu, which needs
			// the designer's main menu items to clone.
			textGrid.ContextMenu = contextMenu;
			InitializeContextMenu();

			// 罫線の端フォームの作成
			lineForm = new LineForm();
			lineForm.VisibleChanged += new EventHandler(lineForm_VisibleChanged);
		}

		#endregion

		#region -- コンテキストメニューの初期化 --

		/// <summary>
		/// コンテキストメニューの初期化
		/// </summary>
		private void InitializeContextMenu()
		{
			// Rebuilds the context menu from fresh CloneMenu copies of the main menu items, so
			// each copy takes the Enabled and Checked state and submenu entries its source has at
			// this moment. Both popup handlers set those states first and then call this. Only the
			// edge item and the separators are new items.
			contextMenu.MenuItems.Clear();
			this.cmenuMode = menuMode.CloneMenu();
			this.cmenuAngle = new MenuItem();
			this.cmenuSelectLine = menuSelectLine.CloneMenu();
			this.cmenuInsPattern = menuInsPattern.CloneMenu();
			this.cmenuSeparator1 = new MenuItem();
			this.cmenuUndo = menuUndo.CloneMenu();
			this.cmenuRedo = menuRedo.CloneMenu();
			this.cmenuSeparator2 = new MenuItem();
			this.cmenuCut = menuCut.CloneMenu();
			this.cmenuCopy = menuCopy.CloneMenu();
			this.cmenuPaste = menuPaste.CloneMenu();
			this.cmenuDelete = menuDelete.CloneMenu();
			this.cmenuSeparator3 = new MenuItem();
			this.cmenuAll = menuAll.CloneMenu();
			contextMenu.MenuItems.AddRange(
				new System.Windows.Forms.MenuItem[] {
														this.cmenuMode,
														this.cmenuAngle,
														this.cmenuSelectLine,
														this.cmenuInsPattern,
														this.cmenuSeparator1,
														this.cmenuUndo,
														this.cmenuRedo,
														this.cmenuSeparator2,
														this.cmenuCut,
														this.cmenuCopy,
														this.cmenuPaste,
														this.cmenuDelete,
														this.cmenuSeparator3,
														this.cmenuAll});
			// The edge item has no main menu counterpart, so its text and Click handler are set
			// here each time it is recreated; a MenuItem whose text is a single dash is drawn as a
			// separator.
			cmenuAngle.Text = "罫線の端(&E)...";
			cmenuAngle.Click +=new EventHandler(menuAngle_Click);
			cmenuSeparator1.Text = "-";
			cmenuSeparator2.Text = "-";
			cmenuSeparator3.Text = "-";
		}

		#endregion

		/// <summary>
		/// InitializeComponent must run first, because InitializeTextGrid uses panel1, label1,
		/// contextMenu and the menu items it creates. Nothing is read from disk here; MainForm_Load
		/// does that once the form loads.
		/// </summary>
		public MainForm(string appPath)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			InitializeTextGrid(); // エディタの初期化

			// 検索フォームのインスタンス化
			findForm = new FindForm();
			findForm.FindNext += new EventHandler(findForm_FindNext);
			findForm.Owner = this;

			ProjectName = "unknown";
			SettingsPath = appPath+"\\"+SettingsPath;
			LibraryPath = appPath+"\\"+LibraryPath;
			AppPath = appPath;
		}


		/// <summary>
		/// Same as the other constructor, and also keeps fileName so MainForm_Load opens it as the
		/// initial project after the settings file.
		/// </summary>
		public MainForm(string appPath, string fileName)
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			InitializeTextGrid(); // エディタの初期化

			// 検索フォームのインスタンス化
			findForm = new FindForm();
			findForm.FindNext += new EventHandler(findForm_FindNext);
			findForm.Owner = this;

			ProjectName = "unknown";
			initFileName = fileName;
			SettingsPath = appPath+"\\"+SettingsPath;
			LibraryPath = appPath+"\\"+LibraryPath;
			AppPath = appPath;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuNew = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuSave = new System.Windows.Forms.MenuItem();
			this.menuSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuText = new System.Windows.Forms.MenuItem();
			this.menuHtml = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuPage = new System.Windows.Forms.MenuItem();
			this.menuPrint = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuQuit = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuUndo = new System.Windows.Forms.MenuItem();
			this.menuRedo = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuCut = new System.Windows.Forms.MenuItem();
			this.menuCopy = new System.Windows.Forms.MenuItem();
			this.menuPaste = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuFind = new System.Windows.Forms.MenuItem();
			this.menuNext = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuAll = new System.Windows.Forms.MenuItem();
			this.menuDate = new System.Windows.Forms.MenuItem();
			this.menuInsDate = new System.Windows.Forms.MenuItem();
			this.menuDateFormat = new System.Windows.Forms.MenuItem();
			this.menuMode = new System.Windows.Forms.MenuItem();
			this.menuModText = new System.Windows.Forms.MenuItem();
			this.menuModLine = new System.Windows.Forms.MenuItem();
			this.menuModLineB = new System.Windows.Forms.MenuItem();
			this.menuModLineC = new System.Windows.Forms.MenuItem();
			this.menuLayout = new System.Windows.Forms.MenuItem();
			this.menuCustomLine = new System.Windows.Forms.MenuItem();
			this.menuSelectLine = new System.Windows.Forms.MenuItem();
			this.menuEditLine = new System.Windows.Forms.MenuItem();
			this.menuPattern = new System.Windows.Forms.MenuItem();
			this.menuInsPattern = new System.Windows.Forms.MenuItem();
			this.menuEditPattern = new System.Windows.Forms.MenuItem();
			this.menuHeaderFooter = new System.Windows.Forms.MenuItem();
			this.menuInsHeader = new System.Windows.Forms.MenuItem();
			this.menuInsFooter = new System.Windows.Forms.MenuItem();
			this.menuEditHeader = new System.Windows.Forms.MenuItem();
			this.menuEditFooter = new System.Windows.Forms.MenuItem();
			this.menuVisual = new System.Windows.Forms.MenuItem();
			this.menuFont = new System.Windows.Forms.MenuItem();
			this.menuLarge = new System.Windows.Forms.MenuItem();
			this.menuMiddle = new System.Windows.Forms.MenuItem();
			this.menuSmall = new System.Windows.Forms.MenuItem();
			this.menuTool = new System.Windows.Forms.MenuItem();
			this.menuOption = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuAbout = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.spanelPosition = new System.Windows.Forms.StatusBarPanel();
			this.spanelCharCount = new System.Windows.Forms.StatusBarPanel();
			this.spanelMarginLeft = new System.Windows.Forms.StatusBarPanel();
			this.spanelEncoding = new System.Windows.Forms.StatusBarPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.saveTextDialog = new System.Windows.Forms.SaveFileDialog();
			this.saveProjectDialog = new System.Windows.Forms.SaveFileDialog();
			this.openProjectDialog = new System.Windows.Forms.OpenFileDialog();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.toolBarNewPrj = new System.Windows.Forms.ToolBarButton();
			this.toolBarOpenPrj = new System.Windows.Forms.ToolBarButton();
			this.toolBarSavePrj = new System.Windows.Forms.ToolBarButton();
			this.toolBarSaveText = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarTextMode = new System.Windows.Forms.ToolBarButton();
			this.toolBarLineMode = new System.Windows.Forms.ToolBarButton();
			this.toolBarBLineMode = new System.Windows.Forms.ToolBarButton();
			this.toolBarCLineMode = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarLineEdge = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarLeft = new System.Windows.Forms.ToolBarButton();
			this.toolBarCenter = new System.Windows.Forms.ToolBarButton();
			this.toolBarRight = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarHelp = new System.Windows.Forms.ToolBarButton();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			((System.ComponentModel.ISupportInitialize)(this.spanelPosition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelCharCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelMarginLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelEncoding)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFile,
																					 this.menuEdit,
																					 this.menuMode,
																					 this.menuLayout,
																					 this.menuVisual,
																					 this.menuTool,
																					 this.menuItem1});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuNew,
																					 this.menuOpen,
																					 this.menuSave,
																					 this.menuSaveAs,
																					 this.menuItem6,
																					 this.menuText,
																					 this.menuHtml,
																					 this.menuItem7,
																					 this.menuPage,
																					 this.menuPrint,
																					 this.menuItem9,
																					 this.menuQuit});
			this.menuFile.Text = "ファイル(&F)";
			// 
			// menuNew
			// 
			this.menuNew.Index = 0;
			this.menuNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuNew.Text = "プロジェクトの新規作成(&N)";
			this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
			// 
			// menuOpen
			// 
			this.menuOpen.Index = 1;
			this.menuOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuOpen.Text = "プロジェクトを開く(&O)...";
			this.menuOpen.Click += new System.EventHandler(this.menuOpen_Click);
			// 
			// menuSave
			// 
			this.menuSave.Index = 2;
			this.menuSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuSave.Text = "プロジェクトの上書き保存(&S)";
			this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
			// 
			// menuSaveAs
			// 
			this.menuSaveAs.Index = 3;
			this.menuSaveAs.Text = "プロジェクトに名前をつけて保存(&A)...";
			this.menuSaveAs.Click += new System.EventHandler(this.menuSaveAs_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 4;
			this.menuItem6.Text = "-";
			// 
			// menuText
			// 
			this.menuText.Index = 5;
			this.menuText.Text = "テキストファイルとして出力(&T)...";
			this.menuText.Click += new System.EventHandler(this.menuText_Click);
			// 
			// menuHtml
			// 
			this.menuHtml.Index = 6;
			this.menuHtml.Text = "HTMLファイルとして出力(&H)...";
			this.menuHtml.Click += new System.EventHandler(this.menuHtml_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 7;
			this.menuItem7.Text = "-";
			// 
			// menuPage
			// 
			this.menuPage.Enabled = false;
			this.menuPage.Index = 8;
			this.menuPage.Text = "ページ設定(&U)...";
			// 
			// menuPrint
			// 
			this.menuPrint.Enabled = false;
			this.menuPrint.Index = 9;
			this.menuPrint.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuPrint.Text = "印刷(&P)...";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 10;
			this.menuItem9.Text = "-";
			// 
			// menuQuit
			// 
			this.menuQuit.Index = 11;
			this.menuQuit.Text = "終了(&X)";
			this.menuQuit.Click += new System.EventHandler(this.menuQuit_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 1;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuUndo,
																					 this.menuRedo,
																					 this.menuItem5,
																					 this.menuCut,
																					 this.menuCopy,
																					 this.menuPaste,
																					 this.menuDelete,
																					 this.menuItem13,
																					 this.menuFind,
																					 this.menuNext,
																					 this.menuItem18,
																					 this.menuAll,
																					 this.menuDate});
			this.menuEdit.Text = "編集(&E)";
			this.menuEdit.Popup += new System.EventHandler(this.menuEdit_Popup);
			// 
			// menuUndo
			// 
			this.menuUndo.Enabled = false;
			this.menuUndo.Index = 0;
			this.menuUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuUndo.Text = "元に戻す(&U)";
			this.menuUndo.Click += new System.EventHandler(this.menuUndo_Click);
			// 
			// menuRedo
			// 
			this.menuRedo.Enabled = false;
			this.menuRedo.Index = 1;
			this.menuRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuRedo.Text = "やり直し(&R)";
			this.menuRedo.Click += new System.EventHandler(this.menuRedo_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 2;
			this.menuItem5.Text = "-";
			// 
			// menuCut
			// 
			this.menuCut.Enabled = false;
			this.menuCut.Index = 3;
			this.menuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuCut.Text = "切り取り(&T)";
			this.menuCut.Click += new System.EventHandler(this.menuCut_Click);
			// 
			// menuCopy
			// 
			this.menuCopy.Enabled = false;
			this.menuCopy.Index = 4;
			this.menuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuCopy.Text = "コピー(&C)";
			this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
			// 
			// menuPaste
			// 
			this.menuPaste.Enabled = false;
			this.menuPaste.Index = 5;
			this.menuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuPaste.Text = "貼り付け(&P)";
			this.menuPaste.Click += new System.EventHandler(this.menuPaste_Click);
			// 
			// menuDelete
			// 
			this.menuDelete.Enabled = false;
			this.menuDelete.Index = 6;
			this.menuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.menuDelete.Text = "削除(&L)";
			this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 7;
			this.menuItem13.Text = "-";
			// 
			// menuFind
			// 
			this.menuFind.Index = 8;
			this.menuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.menuFind.Text = "検索(&F)...";
			this.menuFind.Click += new System.EventHandler(this.menuFind_Click);
			// 
			// menuNext
			// 
			this.menuNext.Index = 9;
			this.menuNext.Shortcut = System.Windows.Forms.Shortcut.F3;
			this.menuNext.Text = "次を検索(&N)";
			this.menuNext.Click += new System.EventHandler(this.menuNext_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 10;
			this.menuItem18.Text = "-";
			// 
			// menuAll
			// 
			this.menuAll.Index = 11;
			this.menuAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.menuAll.Text = "すべて選択(&A)";
			this.menuAll.Click += new System.EventHandler(this.menuAll_Click);
			// 
			// menuDate
			// 
			this.menuDate.Index = 12;
			this.menuDate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuInsDate,
																					 this.menuDateFormat});
			this.menuDate.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuDate.Text = "日付の挿入(&D)";
			// 
			// menuInsDate
			// 
			this.menuInsDate.Index = 0;
			this.menuInsDate.Text = "挿入(&D)";
			this.menuInsDate.Click += new System.EventHandler(this.menuInsDate_Click);
			// 
			// menuDateFormat
			// 
			this.menuDateFormat.Index = 1;
			this.menuDateFormat.Text = "形式(&F)...";
			this.menuDateFormat.Click += new System.EventHandler(this.menuDateFormat_Click);
			// 
			// menuMode
			// 
			this.menuMode.Index = 2;
			this.menuMode.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuModText,
																					 this.menuModLine,
																					 this.menuModLineB,
																					 this.menuModLineC});
			this.menuMode.Text = "モード(&M)";
			// 
			// menuModText
			// 
			this.menuModText.Checked = true;
			this.menuModText.Index = 0;
			this.menuModText.RadioCheck = true;
			this.menuModText.Shortcut = System.Windows.Forms.Shortcut.CtrlT;
			this.menuModText.Text = "テキスト(&T)";
			this.menuModText.Click += new System.EventHandler(this.menuModText_Click);
			// 
			// menuModLine
			// 
			this.menuModLine.Index = 1;
			this.menuModLine.RadioCheck = true;
			this.menuModLine.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.menuModLine.Text = "通常の罫線(&R)";
			this.menuModLine.Click += new System.EventHandler(this.menuModLine_Click);
			// 
			// menuModLineB
			// 
			this.menuModLineB.Index = 2;
			this.menuModLineB.RadioCheck = true;
			this.menuModLineB.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
			this.menuModLineB.Text = "太い罫線(&B)";
			this.menuModLineB.Click += new System.EventHandler(this.menuModLineB_Click);
			// 
			// menuModLineC
			// 
			this.menuModLineC.Index = 3;
			this.menuModLineC.RadioCheck = true;
			this.menuModLineC.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
			this.menuModLineC.Text = "カスタム罫線(&C)";
			this.menuModLineC.Click += new System.EventHandler(this.menuModLineC_Click);
			// 
			// menuLayout
			// 
			this.menuLayout.Index = 3;
			this.menuLayout.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuCustomLine,
																					   this.menuPattern,
																					   this.menuHeaderFooter});
			this.menuLayout.Text = "レイアウト(&L)";
			// 
			// menuCustomLine
			// 
			this.menuCustomLine.Index = 0;
			this.menuCustomLine.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						   this.menuSelectLine,
																						   this.menuEditLine});
			this.menuCustomLine.Text = "カスタム罫線(&C)";
			// 
			// menuSelectLine
			// 
			this.menuSelectLine.Index = 0;
			this.menuSelectLine.Text = "罫線の選択(&S)";
			// 
			// menuEditLine
			// 
			this.menuEditLine.Index = 1;
			this.menuEditLine.Text = "罫線の編集(&E)...";
			this.menuEditLine.Click += new System.EventHandler(this.menuEditLine_Click);
			// 
			// menuPattern
			// 
			this.menuPattern.Index = 1;
			this.menuPattern.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuInsPattern,
																						this.menuEditPattern});
			this.menuPattern.Text = "パターン(&P)";
			// 
			// menuInsPattern
			// 
			this.menuInsPattern.Index = 0;
			this.menuInsPattern.Text = "パターンの挿入(&I)";
			// 
			// menuEditPattern
			// 
			this.menuEditPattern.Index = 1;
			this.menuEditPattern.Text = "パターンの編集(&E)...";
			this.menuEditPattern.Click += new System.EventHandler(this.menuEditPattern_Click);
			// 
			// menuHeaderFooter
			// 
			this.menuHeaderFooter.Index = 2;
			this.menuHeaderFooter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuInsHeader,
																							 this.menuInsFooter,
																							 this.menuEditHeader,
																							 this.menuEditFooter});
			this.menuHeaderFooter.Text = "ヘッダーとフッター(&H)";
			// 
			// menuInsHeader
			// 
			this.menuInsHeader.Index = 0;
			this.menuInsHeader.Text = "ヘッダーの挿入(&H)";
			this.menuInsHeader.Click += new System.EventHandler(this.menuInsHeader_Click);
			// 
			// menuInsFooter
			// 
			this.menuInsFooter.Index = 1;
			this.menuInsFooter.Text = "フッターの挿入(&F)";
			this.menuInsFooter.Click += new System.EventHandler(this.menuInsFooter_Click);
			// 
			// menuEditHeader
			// 
			this.menuEditHeader.Index = 2;
			this.menuEditHeader.Text = "ヘッダーの編集(&B)...";
			this.menuEditHeader.Click += new System.EventHandler(this.menuEditHeader_Click);
			// 
			// menuEditFooter
			// 
			this.menuEditFooter.Index = 3;
			this.menuEditFooter.Text = "フッターの編集(&T)...";
			this.menuEditFooter.Click += new System.EventHandler(this.menuEditFooter_Click);
			// 
			// menuVisual
			// 
			this.menuVisual.Index = 4;
			this.menuVisual.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuFont});
			this.menuVisual.Text = "表示(&V)";
			// 
			// menuFont
			// 
			this.menuFont.Index = 0;
			this.menuFont.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuLarge,
																					 this.menuMiddle,
																					 this.menuSmall});
			this.menuFont.Text = "表示フォントサイズ(&F)";
			// 
			// menuLarge
			// 
			this.menuLarge.Index = 0;
			this.menuLarge.RadioCheck = true;
			this.menuLarge.Text = "大(&L)";
			this.menuLarge.Click += new System.EventHandler(this.menuLarge_Click);
			// 
			// menuMiddle
			// 
			this.menuMiddle.Checked = true;
			this.menuMiddle.Index = 1;
			this.menuMiddle.RadioCheck = true;
			this.menuMiddle.Text = "中(&M)";
			this.menuMiddle.Click += new System.EventHandler(this.menuMiddle_Click);
			// 
			// menuSmall
			// 
			this.menuSmall.Index = 2;
			this.menuSmall.RadioCheck = true;
			this.menuSmall.Text = "小(&S)";
			this.menuSmall.Click += new System.EventHandler(this.menuSmall_Click);
			// 
			// menuTool
			// 
			this.menuTool.Index = 5;
			this.menuTool.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuOption});
			this.menuTool.Text = "ツール(&T)";
			// 
			// menuOption
			// 
			this.menuOption.Index = 0;
			this.menuOption.Text = "オプション(&O)...";
			this.menuOption.Click += new System.EventHandler(this.menuOption_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 6;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuHelp,
																					  this.menuItem4,
																					  this.menuAbout});
			this.menuItem1.Text = "ヘルプ(&H)";
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 0;
			this.menuHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuHelp.Text = "トピックの検索(&H)";
			this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// menuAbout
			// 
			this.menuAbout.Index = 2;
			this.menuAbout.Text = "バージョン情報(&A)";
			this.menuAbout.Click += new System.EventHandler(this.menuAbout_Click);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 243);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.spanelPosition,
																						 this.spanelCharCount,
																						 this.spanelMarginLeft,
																						 this.spanelEncoding});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(492, 22);
			this.statusBar.TabIndex = 0;
			this.statusBar.Text = "statusBar";
			// 
			// spanelPosition
			// 
			this.spanelPosition.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.spanelPosition.Text = "1行";
			this.spanelPosition.Width = 33;
			// 
			// spanelCharCount
			// 
			this.spanelCharCount.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.spanelCharCount.Text = "1行の文字数：80";
			this.spanelCharCount.Width = 99;
			// 
			// spanelMarginLeft
			// 
			this.spanelMarginLeft.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.spanelMarginLeft.Text = "左部の余白：0";
			this.spanelMarginLeft.Width = 86;
			// 
			// spanelEncoding
			// 
			this.spanelEncoding.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.spanelEncoding.Text = "出力エンコード：ANSI";
			this.spanelEncoding.Width = 118;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.AutoScroll = true;
			this.panel1.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1});
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(492, 216);
			this.panel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.TabIndex = 3;
			// 
			// saveTextDialog
			// 
			this.saveTextDialog.DefaultExt = "txt";
			this.saveTextDialog.FileName = "unknown.txt";
			this.saveTextDialog.Filter = "テキスト ファイル(*.txt)|*.txt|すべてのファイル(*.*)|*.*";
			this.saveTextDialog.Title = "テキストファイルに出力";
			// 
			// saveProjectDialog
			// 
			this.saveProjectDialog.DefaultExt = "mprj";
			this.saveProjectDialog.FileName = "unknown.mprj";
			this.saveProjectDialog.Filter = "プロジェクト ファイル(*.mprj)|*.mprj";
			this.saveProjectDialog.Title = "プロジェクトの保存";
			// 
			// openProjectDialog
			// 
			this.openProjectDialog.DefaultExt = "mprj";
			this.openProjectDialog.Filter = "プロジェクト ファイル(*.mprj)|*.mprj";
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarNewPrj,
																					   this.toolBarOpenPrj,
																					   this.toolBarSavePrj,
																					   this.toolBarSaveText,
																					   this.toolBarButton1,
																					   this.toolBarTextMode,
																					   this.toolBarLineMode,
																					   this.toolBarBLineMode,
																					   this.toolBarCLineMode,
																					   this.toolBarButton2,
																					   this.toolBarLineEdge,
																					   this.toolBarButton3,
																					   this.toolBarLeft,
																					   this.toolBarCenter,
																					   this.toolBarRight,
																					   this.toolBarButton4,
																					   this.toolBarHelp});
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(492, 28);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// toolBarNewPrj
			// 
			this.toolBarNewPrj.ImageIndex = 0;
			this.toolBarNewPrj.ToolTipText = "プロジェクトの新規作成";
			// 
			// toolBarOpenPrj
			// 
			this.toolBarOpenPrj.ImageIndex = 1;
			this.toolBarOpenPrj.ToolTipText = "プロジェクトを開く";
			// 
			// toolBarSavePrj
			// 
			this.toolBarSavePrj.ImageIndex = 2;
			this.toolBarSavePrj.ToolTipText = "プロジェクトの上書き保存";
			// 
			// toolBarSaveText
			// 
			this.toolBarSaveText.ImageIndex = 3;
			this.toolBarSaveText.ToolTipText = "テキストファイルとして出力";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarTextMode
			// 
			this.toolBarTextMode.ImageIndex = 5;
			this.toolBarTextMode.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarTextMode.ToolTipText = "テキスト";
			// 
			// toolBarLineMode
			// 
			this.toolBarLineMode.ImageIndex = 6;
			this.toolBarLineMode.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarLineMode.ToolTipText = "通常の罫線";
			// 
			// toolBarBLineMode
			// 
			this.toolBarBLineMode.ImageIndex = 7;
			this.toolBarBLineMode.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarBLineMode.ToolTipText = "太い罫線";
			// 
			// toolBarCLineMode
			// 
			this.toolBarCLineMode.ImageIndex = 8;
			this.toolBarCLineMode.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarCLineMode.ToolTipText = "カスタム罫線";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarLineEdge
			// 
			this.toolBarLineEdge.ImageIndex = 9;
			this.toolBarLineEdge.ToolTipText = "罫線の端";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarLeft
			// 
			this.toolBarLeft.ImageIndex = 10;
			this.toolBarLeft.ToolTipText = "左揃え";
			// 
			// toolBarCenter
			// 
			this.toolBarCenter.ImageIndex = 11;
			this.toolBarCenter.ToolTipText = "中央揃え";
			// 
			// toolBarRight
			// 
			this.toolBarRight.ImageIndex = 12;
			this.toolBarRight.ToolTipText = "右揃え";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarHelp
			// 
			this.toolBarHelp.ImageIndex = 13;
			this.toolBarHelp.ToolTipText = "トピックの検索";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "MMEditor.chm";
			// 
			// contextMenu
			// 
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(492, 265);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.statusBar,
																		  this.toolBar,
																		  this.panel1});
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.helpProvider.SetShowHelp(this, true);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.Closed += new System.EventHandler(this.MainForm_Closed);
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			((System.ComponentModel.ISupportInitialize)(this.spanelPosition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelCharCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelMarginLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.spanelEncoding)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The first command-line argument, if any, is taken as a project file; further
			// arguments are ignored.
			if(args.Length == 0)
				Application.Run(new MainForm(Application.StartupPath));
			else
				Application.Run(new MainForm(Application.StartupPath, args[0]));
		}

		#region -- 画面表示更新 --

		/// <summary>
		/// Refreshes the status bar from the grid and the fields, forces text mode, and works out
		/// the font size check again: 16 or more is large, 12 or more middle, anything less small,
		/// so a size of 14 read from settings checks middle.
		/// </summary>
		private void UpdateDisplay()
		{
			spanelCharCount.Text = "1行の文字数："+textGrid.WidthCount.ToString();
			spanelMarginLeft.Text = "左部の余白："+MarginLeft.ToString();
			spanelEncoding.Text = "出力エンコード："+EncodingType.ToString();
			Mode = Mode.Text;
			menuLarge.Checked = false;
			menuMiddle.Checked = false;
			menuSmall.Checked = false;
			if(16.0f <= textGrid.FontSize )
			{
				menuLarge.Checked = true;
			}
			else if(12.0f <= textGrid.FontSize )
			{
				menuMiddle.Checked = true;
			}
			else
			{
				menuSmall.Checked = true;
			}
		}

		#endregion

		#region -- イベントハンドラ --

		/// <summary>
		/// Order matters: the settings file is applied before the initial project, so the project's
		/// line width, margin, encoding, date options, header and footer replace the remembered
		/// ones. The library is read last; if its file is missing, three custom lines and three
		/// patterns are built in instead.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// ライセンスファイルのチェック
			if(CheckLicence(AppPath) == false)
			{
				// ライセンスのチェックに失敗したら終了
				Application.Exit();
				// Application.Exit does not stop this method, so the return keeps the rest of the
				// load from running.
				return;
			}

			// 設定ファイルから設定情報の読込
			if(File.Exists(SettingsPath) == true)
			{
				OpenSettings(SettingsPath);
			}

			// ファイルを開く
			if(initFileName.Length != 0)
			{
				// ファイルを開く
				OpenProject(initFileName);
			}

			if(File.Exists(LibraryPath) == true)
			{
				OpenLibrary(LibraryPath); // ライブラリファイルから読込
			}
			else
			{
				// Each entry is a string pair of name then content: the name becomes the menu
				// text, and the content is what gets drawn or inserted.
				CustomLines = new ArrayList();
				CustomLines.Add(new string[]{"■■■■■", "■"});
				CustomLines.Add(new string[]{"□□□□□", "□"});
				CustomLines.Add(new string[]{"～～～～～", "～"});
				Patterns = new ArrayList();
				Patterns.Add(new string[]{"顔１", "(^o^)"});
				Patterns.Add(new string[]{"顔２", "(-_-)"});
				Patterns.Add(new string[]{"花１", " │＼／＼／│\n │        │\n  ＼＿  ＿／\n      ||\n|＼   ||   ／|\n ＼_＼||／_／"});
			}
			// With an empty line list the grid keeps its own custom line string; otherwise the
			// first entry becomes current, matching the first item of the select-line submenu.
			if(CustomLines.Count != 0)
			{
				textGrid.CustomLineString = ((string[])CustomLines[0])[1];
			}
			UpdateCustomLineMenu();
			UpdatePatternMenu();

			Mode = Mode.Text;
			// Clears whatever the loading steps above left in isChange, so an editor that has only
			// just started does not ask to save.
			isChange = false;

			// 画面の表示を更新
			UpdateDisplay();
		}

		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A false result from QuitProc cancels the close. menuQuit_Click calls QuitProc and
			// then Close, which comes back here; the first call already cleared isChange, so this
			// second call returns true without asking again.
			if( QuitProc() == false )
			{
				e.Cancel = true;
			}
		}

		private void textGrid_TextChanged(object sender, System.EventArgs e)
		{
			// Any text change counts, including text set by loading or insertion code, which is
			// why the loaders reset isChange afterwards.
			isChange = true;
		}

		private void textGrid_SelectionChanged(object sender, System.EventArgs e)
		{
			// GetLineFromCharIndex is zero-based, so 1 is added for the one-based line number
			// shown in the status bar.
			int line = textGrid.GetLineFromCharIndex(textGrid.SelectionStart)+1;
			spanelPosition.Text = line.ToString()+"行";
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			NewProjectAction(); // プロジェクトの新規作成
		}

		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			OpenProjectAction(); // プロジェクトを開く
		}

		private void menuSave_Click(object sender, System.EventArgs e)
		{
			SaveProjectAction(); // 上書き保存
		}

		private void menuSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveAs(); // プロジェクトに名前をつけて保存
		}

		private void menuText_Click(object sender, System.EventArgs e)
		{
			SaveTextAction(); // テキストファイルとして保存
		}

		private void menuHtml_Click(object sender, System.EventArgs e)
		{
			SaveHtmlAction(); // Htmlファイルとして保存
		}

		private void menuQuit_Click(object sender, System.EventArgs e)
		{
			if( QuitProc() == true )
			{
				Close();
			}
		}

		private void menuUndo_Click(object sender, System.EventArgs e)
		{
			textGrid.Undo();
		}

		private void menuRedo_Click(object sender, System.EventArgs e)
		{
			textGrid.Redo();
		}

		private void menuCut_Click(object sender, System.EventArgs e)
		{
			textGrid.Cut();
		}

		private void menuCopy_Click(object sender, System.EventArgs e)
		{
			textGrid.Copy();
		}

		private void menuPaste_Click(object sender, System.EventArgs e)
		{
			textGrid.Paste();
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			textGrid.Delete();
		}

		private void menuAll_Click(object sender, System.EventArgs e)
		{
			// Mono's SelectAll selects nothing when the caret is after the final line break.
			textGrid.Select(0, textGrid.Text.Length);
		}

		/// <summary>
		/// This handler sets the menu checks itself; the three line-mode handlers below only change
		/// the grid and leave the mode field untouched, unlike the Mode property.
		/// </summary>
		private void menuModText_Click(object sender, System.EventArgs e)
		{
			menuModText.Checked = true;
			menuModLine.Checked = !menuModText.Checked;
			menuModLineB.Checked = !menuModText.Checked;
			menuModLineC.Checked = !menuModText.Checked;
			textGrid.LayoutMode = LayoutMode.Text;
		}

		private void menuModLine_Click(object sender, System.EventArgs e)
		{
			textGrid.LayoutMode = LayoutMode.HorizontalLine;
			textGrid.LineWeight = LineWeight.Single;	
		}

		private void menuModLineB_Click(object sender, System.EventArgs e)
		{
			textGrid.LayoutMode = LayoutMode.HorizontalLine;
			textGrid.LineWeight = LineWeight.Double;	
		}

		private void menuModLineC_Click(object sender, System.EventArgs e)
		{
			textGrid.LayoutMode = LayoutMode.HorizontalLine;	
			textGrid.LineWeight = LineWeight.Custom;	
		}
		
		/// <summary>
		/// The sizes 16, 12 and 10 sit on the thresholds UpdateDisplay uses, so working out the
		/// check again after a load picks the same item.
		/// </summary>
		private void menuLarge_Click(object sender, System.EventArgs e)
		{
			menuLarge.Checked = true;
			menuMiddle.Checked = !menuLarge.Checked;
			menuSmall.Checked = !menuLarge.Checked;
			textGrid.FontSize = 16.0f;
		}

		private void menuMiddle_Click(object sender, System.EventArgs e)
		{
			menuMiddle.Checked = true;
			menuLarge.Checked = !menuMiddle.Checked;
			menuSmall.Checked = !menuMiddle.Checked;
			textGrid.FontSize = 12.0f;
		}

		private void menuSmall_Click(object sender, System.EventArgs e)
		{
			menuSmall.Checked = true;
			menuLarge.Checked = !menuSmall.Checked;
			menuMiddle.Checked = !menuSmall.Checked;
			textGrid.FontSize = 10.0f;
		}

		/// <summary>
		/// The dialog starts from the current values. On OK the new line width can change the
		/// grid's width, so the grid is centred again with the AdjustTextGridLocation formula,
		/// though label1 is not moved here. These option changes do not raise isChange.
		/// </summary>
		private void menuOption_Click(object sender, System.EventArgs e)
		{
			OptionForm f = new OptionForm();
			f.Owner = this;
			f.CharCount = textGrid.WidthCount;
			f.MarginLeft = MarginLeft;
			f.EncodingType = EncodingType;
			DialogResult ret = f.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				textGrid.WidthCount = f.CharCount;
				MarginLeft = f.MarginLeft;
				EncodingType = f.EncodingType;
				// テキストグリッドの位置の調整
				int x = (panel1.Width - textGrid.Width)/2;
				if( x < 0 ) x = 0;
				textGrid.Location = new Point(x, 10);
				// ステータスバー部の表示を更新
				spanelCharCount.Text = "1行の文字数："+textGrid.WidthCount.ToString();
				spanelMarginLeft.Text = "左部の余白："+MarginLeft.ToString();
				spanelEncoding.Text = "出力エンコード："+EncodingType.ToString();
			}

		}

		/// <summary>
		/// Opens the line edge form at the mouse position, in screen coordinates.
		/// </summary>
		private void menuAngle_Click(object sender, System.EventArgs e)
		{
			ShowLineForm(Cursor.Position.X, Cursor.Position.Y);
		}

		#endregion

		#region -- ファイル 新規作成,開く,保存,テキスト保存 --

		/// <summary>
		/// プロジェクトの新規作成
		/// </summary>
		private void NewProjectAction()
		{
			// Runs only when QuitProc allows it. NewProject clears the text, which can raise
			// isChange, so the flag is cleared again after the path and title are reset. TextPath
			// and HtmlPath keep their old suggestions.
			if(QuitProc() == true)
			{
				NewProject();
				ProjectPath = "";
				ProjectName = "unknown";
				isChange = false;
				// 画面の表示を更新
				UpdateDisplay();
			}
		}

		/// <summary>
		/// プロジェクトを開く
		/// </summary>
		private void OpenProjectAction()
		{
			// 現在編集中のものがあった場合保存の確認を行う
			if(QuitProc() == true)
			{
				// Cancelling the file dialog leaves the current project in place, though QuitProc
				// may already have saved it or cleared isChange.
				DialogResult ret = openProjectDialog.ShowDialog(this);
				if( ret == DialogResult.OK )
				{
					Cursor = Cursors.WaitCursor;
					OpenProject(openProjectDialog.FileName);
					ProjectPath = openProjectDialog.FileName;
					// Only the file name is kept, not its folder: a project memo.mprj suggests
					// memo.txt and memo.htm to the export dialogs.
					TextPath = Path.GetFileNameWithoutExtension(ProjectPath)+".txt";
					HtmlPath = Path.GetFileNameWithoutExtension(ProjectPath)+".htm";
					ProjectName = Path.GetFileNameWithoutExtension(ProjectPath);
					isChange = false;
					// 画面の表示を更新
					UpdateDisplay();
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// プロジェクトの上書き保存
		/// </summary>
		private void SaveProjectAction()
		{
			// Saves in place only when a path is known and the file still exists; a new project,
			// or one whose file is gone, goes through SaveAs and its dialog.
			if(ProjectPath.Length == 0 )
			{
				SaveAs();
			}
			else if(File.Exists(ProjectPath) == true)
			{
				SaveProject(ProjectPath);
			}
			else
			{
				SaveAs();
			}
		}

		/// <summary>
		/// テキストファイルに保存
		/// </summary>
		private void SaveTextAction()
		{
			// The dialog is shared with HTML export, so its extension, filter and title are set
			// again on every call.
			if(TextPath.Length == 0)
			{
				saveTextDialog.FileName = "unknown.txt";
			}
			else
			{
				saveTextDialog.FileName = TextPath;
			}
			saveTextDialog.DefaultExt = "txt";
			saveTextDialog.Filter = "テキスト ファイル(*.txt)|*.txt|すべてのファイル(*.*)|*.*";
			saveTextDialog.Title = "テキストファイルに出力";
			DialogResult ret = saveTextDialog.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				Cursor = Cursors.WaitCursor;
				SaveText(saveTextDialog.FileName);
				TextPath = saveTextDialog.FileName;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// HtmlファイルとしてProject内容を保存する
		/// </summary>
		private void SaveHtmlAction()
		{
			if(HtmlPath.Length == 0)
			{
				saveTextDialog.FileName = "unknown.htm";
			}
			else
			{
				saveTextDialog.FileName = HtmlPath;
			}
			saveTextDialog.DefaultExt = "htm";
			saveTextDialog.Filter = "HTML ファイル(*.htm)|*.htm";
			saveTextDialog.Title = "HTML形式で出力";
			DialogResult ret = saveTextDialog.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				Cursor = Cursors.WaitCursor;
				SaveHtml(saveTextDialog.FileName);
				HtmlPath = saveTextDialog.FileName;
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// テキストファイルとしてProject内容を保存する
		/// </summary>
		private void SaveText(string fileName)
		{
			// ANSI maps to Encoding.Default, the system code page; a value not listed below also
			// keeps that default.
			Encoding enc = Encoding.Default;
			switch(this.EncodingType)
			{
			case EncodingType.ANSI:
				enc = Encoding.Default;
				break;
			case EncodingType.ASCII:
				enc = Encoding.ASCII;
				break;
			case EncodingType.Unicode:
				enc = Encoding.Unicode;
				break;
			case EncodingType.BigEndianUnicode:
				enc = Encoding.BigEndianUnicode;
				break;
			case EncodingType.UTF7:
				enc = Encoding.UTF7;
				break;
			case EncodingType.UTF8:
				enc = Encoding.UTF8;
				break;
			}
			// Overwrites the file. Rows 0 through LastRowIndex inclusive are written; each gets
			// MarginLeft spaces in front, loses trailing line breaks, tabs and spaces, and ends
			// with WriteLine's newline. With MarginLeft 2, a row ab followed by two spaces and a
			// line break becomes two spaces then ab. A row of only spaces becomes an empty line,
			// margin included.
			using(StreamWriter writer = new StreamWriter(fileName, false, enc))
			{
				string margin = "";
				for(int i=0; i < MarginLeft; i++)
				{
					margin += " ";
				}
				for(int i=0; i<=textGrid.LastRowIndex; i++)
				{
					string row = margin+textGrid.GetRowAt(i);
					row = row.TrimEnd(new char[]{'\n', '\t', ' '});
					writer.WriteLine(row);
				}
			}
		}

		/// <summary>
		/// HtmlファイルとしてProject内容を保存する
		/// </summary>
		private void SaveHtml(string fileName)
		{
			// Uses the same encoding choice as SaveText; the page itself declares no charset.
			Encoding enc = Encoding.Default;
			switch(this.EncodingType)
			{
			case EncodingType.ANSI:
				enc = Encoding.Default;
				break;
			case EncodingType.ASCII:
				enc = Encoding.ASCII;
				break;
			case EncodingType.Unicode:
				enc = Encoding.Unicode;
				break;
			case EncodingType.BigEndianUnicode:
				enc = Encoding.BigEndianUnicode;
				break;
			case EncodingType.UTF7:
				enc = Encoding.UTF7;
				break;
			case EncodingType.UTF8:
				enc = Encoding.UTF8;
				break;
			}
			using(StreamWriter writer = new StreamWriter(fileName, false, enc))
			{
				// Htmlのヘッダ部を作成
				writer.WriteLine("<html>");
				writer.WriteLine("<head>");
				writer.WriteLine("<style type=\"text/css\">");
				writer.WriteLine("body { font-family: monospace; }");
				writer.WriteLine("</style>");
				writer.WriteLine("<title>"+ProjectName+"</title>");
				writer.WriteLine("</head>");
				writer.WriteLine("<body>");
				// Rows get the same margin and trimming as in SaveText before escaping.
				string margin = "";
				for(int i=0; i < MarginLeft; i++)
				{
					margin += " ";
				}
				for(int i=0; i<=textGrid.LastRowIndex; i++)
				{
					string row = margin+textGrid.GetRowAt(i);
					row = row.TrimEnd(new char[]{'\n', '\t', ' '});
					// The ampersand is replaced first, so the entities made by the later
					// replacements are not escaped a second time: a<b becomes a&lt;b, not
					// a&amp;lt;b.
					row = row.Replace("&", "&amp;");
					row = row.Replace("<", "&lt;");
					row = row.Replace(">", "&gt;");
					row = row.Replace("\"", "&quot;");
					// Spaces become &nbsp; so that HTML keeps the column alignment of the
					// fixed-width layout. This runs after the quote replacement, so existing
					// entities are unaffected.
					row = row.Replace(" ", "&nbsp;");
					// Each tab is widened to four non-breaking spaces; trailing tabs were already
					// trimmed away.
					row = row.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
					// Every row ends in a line break tag, so empty rows still give a blank line in
					// the browser.
					row += "<br>";
					writer.WriteLine(row);
				}
				// Htmlのフッタ部を作成
				writer.WriteLine("</body>");
				writer.WriteLine("</html>");
			}
		}

		/// <summary>
		/// Writes text as CDATA. A "]]>" in the text ends one section and starts the next, so
		/// the reader joins them back to the same text.
		/// </summary>
		private void WriteCData(XmlTextWriter xmlTextWriter, string text)
		{
			// Null is written as empty text. Example: a]]>b splits into a and b, which are written
			// as the sections a]] and >b; ReadString in the readers joins them back into a]]>b.
			// Text without the marker becomes one section.
			string[] parts = (text == null ? "" : text).Split(new string[]{"]]>"}, StringSplitOptions.None);
			for(int i=0; i < parts.Length; i++)
			{
				xmlTextWriter.WriteCData((i == 0 ? "" : ">") + parts[i] + (i < parts.Length-1 ? "]]" : ""));
			}
		}

		/// <summary>
		/// プロジェクトファイルに保存する
		/// </summary>
		private void SaveProject(string fileName)
		{
			// The elements under date (type, break, disp, string) are matched by name alone in
			// OpenProject, so no other element may use those names. Numbers go through XmlConvert
			// in invariant form, and enums are written as their integer values.
			using(TextWriter writer = new StreamWriter(fileName))
			{
				// XMLファイルのコネクションハンドルを作成
				XmlTextWriter xmlTextWriter = new XmlTextWriter(writer);
				// XMLファイルのフォーマット指定(字下げを可能にする)
				xmlTextWriter.Formatting = Formatting.Indented;
				// ドキュメントの開始
				xmlTextWriter.WriteStartDocument();
				// ルート要素
				xmlTextWriter.WriteStartElement("project");
				// 行文字数要素
				xmlTextWriter.WriteElementString("charcount", XmlConvert.ToString(textGrid.WidthCount));
				// 左部余白要素
				xmlTextWriter.WriteElementString("marginleft", XmlConvert.ToString(MarginLeft));
				// エンコード要素
				xmlTextWriter.WriteElementString("encoding", XmlConvert.ToString((int)EncodingType));

				// 日付要素
				xmlTextWriter.WriteStartElement("date");
				xmlTextWriter.WriteElementString("type", XmlConvert.ToString((int)YearType));
				xmlTextWriter.WriteElementString("break", XmlConvert.ToString((int)BreakType));
				xmlTextWriter.WriteElementString("disp", XmlConvert.ToString((int)DispType));
				xmlTextWriter.WriteElementString("string", BreakString);
				xmlTextWriter.WriteEndElement();

				// ヘッダー要素
				xmlTextWriter.WriteStartElement("header");
				WriteCData(xmlTextWriter, Header);
				xmlTextWriter.WriteEndElement();

				// フッダー要素
				xmlTextWriter.WriteStartElement("footer");
				WriteCData(xmlTextWriter, Footer);
				xmlTextWriter.WriteEndElement();

				// テキストデータ要素
				xmlTextWriter.WriteStartElement("text");
				// テキストデータ
				WriteCData(xmlTextWriter, textGrid.Text);
				// テキストデータ要素
				xmlTextWriter.WriteEndElement();

				// ルート要素
				xmlTextWriter.WriteEndElement();
				// ドキュメントの終了
				xmlTextWriter.WriteEndDocument();
				// XMLファイルのコネクションハンドルを閉じます
				xmlTextWriter.Close();

				// プロジェクト名の設定
				ProjectName = Path.GetFileNameWithoutExtension(fileName);
				// プロジェクトパスの設定
				ProjectPath = fileName;
				// テキストパスの設定
				TextPath = Path.GetFileNameWithoutExtension(fileName)+".txt";
				// 変更中のフラグを下ろす
				isChange = false;
			}
		}

		/// <summary>
		/// Reads every node in document order and acts on element names wherever they appear, so
		/// elements it does not know are ignored and a missing element leaves the current value.
		/// Numeric elements read the next node's Value through Convert.ToInt32, which throws on
		/// non-numeric text; nothing here catches it. Integers are cast to the enums without a
		/// range check.
		/// </summary>
		private void OpenProject(string fileName)
		{
			using(TextReader reader = new StreamReader(fileName))
			{
				XmlTextReader xmlTextReader = new XmlTextReader(reader);
				// With a null XmlResolver the reader resolves no external resources that the file
				// refers to.
				xmlTextReader.XmlResolver = null;
				while( xmlTextReader.Read() == true )
				{
					switch( xmlTextReader.NodeType )
					{
					case XmlNodeType.Element:
						if( xmlTextReader.Name == "charcount" )
						{
							// Read moves from the element to its text node, whose Value holds the
							// number.
							xmlTextReader.Read();
							textGrid.WidthCount = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "marginleft" )
						{
							xmlTextReader.Read();
							MarginLeft = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "encoding" )
						{
							xmlTextReader.Read();
							EncodingType = (EncodingType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "type" )
						{
							xmlTextReader.Read();
							YearType = (YearType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "break" )
						{
							xmlTextReader.Read();
							BreakType = (BreakType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "disp" )
						{
							xmlTextReader.Read();
							DispType = (DispType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "string" )
						{
							// ReadString gives "" for the empty element <string />.
							BreakString = xmlTextReader.ReadString();
						}
						else if( xmlTextReader.Name == "header" )
						{
							xmlTextReader.Read();
							// Header, footer and text change only when the next node is CDATA. An
							// element written without CDATA leaves the current value in place.
							// ReadString joins the sections that WriteCData split at "]]>".
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								Header = xmlTextReader.ReadString();
							}
						}
						else if( xmlTextReader.Name == "footer" )
						{
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								Footer = xmlTextReader.ReadString();
							}
						}
						else if( xmlTextReader.Name == "text" )
						{
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								// Setting the text raises TextChanged, so isChange is cleared
								// again at the end.
								textGrid.Text = xmlTextReader.ReadString();
							}
						}
						break;
					}
				}
				xmlTextReader.Close();
				// プロジェクト名を取得
				ProjectName = Path.GetFileNameWithoutExtension(fileName);
				// TextPath and HtmlPath are not set here; OpenProjectAction sets them, but the
				// initial project opened from Load does not.
				ProjectPath = fileName;
			}
			isChange = false;
		}

		/// <summary>
		/// The root settings element holds one last element with window state, size, font size,
		/// layout options, date options, header and footer. The two closing calls at the end close
		/// last and then settings.
		/// </summary>
		private void SaveSettings(string fileName)
		{
			using(TextWriter writer = new StreamWriter(fileName))
			{
				// XMLファイルのコネクションハンドルを作成
				XmlTextWriter xmlTextWriter = new XmlTextWriter(writer);
				// XMLファイルのフォーマット指定(字下げを可能にする)
				xmlTextWriter.Formatting = Formatting.Indented;
				// ドキュメントの開始
				xmlTextWriter.WriteStartDocument();
				// ルート要素
				xmlTextWriter.WriteStartElement("settings");
				xmlTextWriter.WriteStartElement("last");
				// WindowState is stored as its integer value and cast back in OpenSettings.
				xmlTextWriter.WriteElementString("state", XmlConvert.ToString((int)this.WindowState));
				xmlTextWriter.WriteElementString("width", XmlConvert.ToString(this.Size.Width));
				xmlTextWriter.WriteElementString("height", XmlConvert.ToString(this.Size.Height));
				xmlTextWriter.WriteElementString("font", XmlConvert.ToString(textGrid.FontSize));
				xmlTextWriter.WriteElementString("charcount", XmlConvert.ToString(textGrid.WidthCount));
				xmlTextWriter.WriteElementString("marginleft", XmlConvert.ToString(MarginLeft));
				xmlTextWriter.WriteElementString("encoding", XmlConvert.ToString((int)EncodingType));

				xmlTextWriter.WriteStartElement("date");
				xmlTextWriter.WriteElementString("type", XmlConvert.ToString((int)YearType));
				xmlTextWriter.WriteElementString("break", XmlConvert.ToString((int)BreakType));
				xmlTextWriter.WriteElementString("disp", XmlConvert.ToString((int)DispType));
				xmlTextWriter.WriteElementString("string", BreakString);
				xmlTextWriter.WriteEndElement();

				xmlTextWriter.WriteStartElement("header");
				WriteCData(xmlTextWriter, Header);
				xmlTextWriter.WriteEndElement();

				xmlTextWriter.WriteStartElement("footer");
				WriteCData(xmlTextWriter, Footer);
				xmlTextWriter.WriteEndElement();

				xmlTextWriter.WriteEndElement();
				xmlTextWriter.WriteEndElement();
				// ドキュメントの終了
				xmlTextWriter.WriteEndDocument();
				// XMLファイルのコネクションハンドルを閉じます
				xmlTextWriter.Close();
			}
		}

		private void OpenSettings(string fileName)
		{
			// 500 by 400 is the window size used when width or height is missing.
			int w=500, h=400;
			using(TextReader reader = new StreamReader(fileName))
			{
				XmlTextReader xmlTextReader = new XmlTextReader(reader);
				xmlTextReader.XmlResolver = null;
				while( xmlTextReader.Read() == true )
				{
					XmlNodeType nType = xmlTextReader.NodeType;
					// 要素だったら
					if( nType == XmlNodeType.Element )
					{		
						if( xmlTextReader.Name=="state")
						{
							xmlTextReader.Read();
							// WindowState is applied as soon as it is read; the size is applied
							// only after the whole file.
							WindowState = (FormWindowState)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name=="width")
						{
							xmlTextReader.Read();
							w = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name=="height")
						{
							xmlTextReader.Read();
							h = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name=="font")
						{
							xmlTextReader.Read();
							// The grid's font size comes from here at startup; UpdateDisplay later
							// turns it into the matching menu check.
							textGrid.FontSize = Convert.ToSingle(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "charcount" )
						{
							xmlTextReader.Read();
							textGrid.WidthCount = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "marginleft" )
						{
							xmlTextReader.Read();
							MarginLeft = Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "encoding" )
						{
							xmlTextReader.Read();
							EncodingType = (EncodingType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "type" )
						{
							xmlTextReader.Read();
							YearType = (YearType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "break" )
						{
							xmlTextReader.Read();
							BreakType = (BreakType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "disp" )
						{
							xmlTextReader.Read();
							DispType = (DispType)Convert.ToInt32(xmlTextReader.Value);
						}
						else if( xmlTextReader.Name == "string" )
						{
							// ReadString gives "" for the empty element <string />.
							BreakString = xmlTextReader.ReadString();
						}
						else if( xmlTextReader.Name == "header" )
						{
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								Header = xmlTextReader.ReadString();
							}
						}
						else if( xmlTextReader.Name == "footer" )
						{
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								Footer = xmlTextReader.ReadString();
							}
						}
					}
				}
				xmlTextReader.Close();
				// Applied once after the loop, so width and height are set together whatever order
				// they were read in.
				this.Size = new Size(w, h);
			}
			isChange = false;
		}

		#endregion

		/// <summary>
		/// ライブラリを保存
		/// </summary>
		private void SaveLibrary(string fileName)
		{
			// Writes library, lines, line and library, patterns, pattern. Each entry has its name
			// as an attribute and its content as CDATA, in list order, which is also the menu
			// order.
			using(TextWriter writer = new StreamWriter(fileName))
			{
				// XMLファイルのコネクションハンドルを作成
				XmlTextWriter xmlTextWriter = new XmlTextWriter(writer);
				// XMLファイルのフォーマット指定(字下げを可能にする)
				xmlTextWriter.Formatting = Formatting.Indented;
				// ドキュメントの開始
				xmlTextWriter.WriteStartDocument();
				// ルート要素
				xmlTextWriter.WriteStartElement("library");
				// 罫線の非まとめ要素
				xmlTextWriter.WriteStartElement("lines");
				foreach(object o in CustomLines)
				{
					string[] line = (string[])o;
					xmlTextWriter.WriteStartElement("line");
					xmlTextWriter.WriteAttributeString("name", line[0]);
					WriteCData(xmlTextWriter, line[1]);
					xmlTextWriter.WriteEndElement();
				}
				xmlTextWriter.WriteEndElement();
				// パターンの非まとめ要素
				xmlTextWriter.WriteStartElement("patterns");
				foreach(object o in Patterns)
				{
					string[] pattern = (string[])o;
					xmlTextWriter.WriteStartElement("pattern");
					xmlTextWriter.WriteAttributeString("name", pattern[0]);
					WriteCData(xmlTextWriter, pattern[1]);
					xmlTextWriter.WriteEndElement();
				}
				xmlTextWriter.WriteEndElement();
				// ルート要素
				xmlTextWriter.WriteEndElement();
				// ドキュメントの終了
				xmlTextWriter.WriteEndDocument();
				// XMLファイルのコネクションハンドルを閉じます
				xmlTextWriter.Close();
			}
		}

		/// <summary>
		/// ライブラリを開く
		/// </summary>
		private void OpenLibrary(string fileName)
		{
			// Appends to the lists rather than replacing them, so entries read here follow any
			// already present; Load calls this once at startup.
			using(TextReader reader = new StreamReader(fileName))
			{
				XmlTextReader xmlTextReader = new XmlTextReader(reader);
				xmlTextReader.XmlResolver = null;
				while( xmlTextReader.Read() == true )
				{
					XmlNodeType nType = xmlTextReader.NodeType;
					// 要素だったら
					if( nType == XmlNodeType.Element )
					{		
						if( xmlTextReader.Name == "line" )
						{
							// The lists start empty, so a library file with no line or pattern
							// elements leaves the matching list empty.
							if( CustomLines == null )
							{	
								CustomLines = new ArrayList();
							}
							string[] lineData = new string[2];
							// The name attribute is read before Read moves off the element,
							// because GetAttribute no longer sees it from the content node. An
							// entry with no CDATA content keeps a null content string.
							lineData[0] = xmlTextReader.GetAttribute("name");
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								lineData[1] = xmlTextReader.ReadString();
							}							
							CustomLines.Add(lineData);
						}
						else if( xmlTextReader.Name == "pattern" )
						{
							if( Patterns == null )
							{	
								Patterns = new ArrayList();
							}
							string[] patternData = new string[2];
							patternData[0] = xmlTextReader.GetAttribute("name");
							xmlTextReader.Read();
							if( xmlTextReader.NodeType == XmlNodeType.CDATA )
							{
								patternData[1] = xmlTextReader.ReadString();
							}							
							Patterns.Add(patternData);
						}
					}
				}
				xmlTextReader.Close();
			}
		}

		/// <summary>
		/// 新しい編集領域の作成
		/// </summary>
		private void NewProject()
		{
			// Only the text is cleared; header, footer, options, library and paths stay as they
			// are.
			textGrid.Text = "";
		}

		/// <summary>
		/// 名前を付けて保存
		/// </summary>
		private void SaveAs()
		{
			// Starts the dialog from the current project file when there is one, and otherwise
			// from the name the dialog already holds. SaveProject already records the path and
			// text name, so the assignments after it repeat the same values.
			if( ProjectPath.Length != 0 )
			{
				saveProjectDialog.FileName = ProjectPath;
			}
			DialogResult ret = saveProjectDialog.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				SaveProject(saveProjectDialog.FileName);
				ProjectPath = saveProjectDialog.FileName;
				TextPath = Path.GetFileNameWithoutExtension(ProjectPath)+".txt";
			}
		}

		/// <summary>
		/// アプリケーションの終了時の後始末
		/// プロジェクトの内容が更新されている場合は、ファイルに出力
		/// </summary>
		private bool QuitProc()
		{
			// Returns whether the caller may discard the current content. Without changes it
			// returns true at once. With changes, Yes saves to the existing file, or to a file
			// picked in the save dialog when there is none, and returns false if that dialog is
			// cancelled; No returns true without saving; Cancel returns false. A true result also
			// clears isChange.
			bool ret = true;
			// 修正フラグが立っている時は、変更を保存するかどうか尋ねる
			if(isChange == true)
			{
				string message = "プロジェクト "+ProjectName+" の内容は変更されています。\n\n変更を保存しますか？";
				DialogResult select = MessageBox.Show(message, APP_TITLE, MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if( select == DialogResult.Yes  )
				{
					// ファイルが存在していたら
					if(File.Exists(ProjectPath) == true)
					{
						SaveProject(ProjectPath);
						ret = true;
					}
					// 存在しなければ
					else
					{
						// 保存ダイアログを開いて
						select = saveProjectDialog.ShowDialog(this);
						// SaveProject records the chosen file as ProjectPath, so a later save goes
						// there without asking.
						if( select == DialogResult.OK)
						{
							SaveProject(saveProjectDialog.FileName);
							ret = true;
						}
						else
						{
							// 終了を取り消す
							ret = false;
						}
					}
				}
				else if( select == DialogResult.No )
				{
					ret = true;
				}
				else // キャンセルする
				{
					ret = false;
				}
			}
			if(ret == true)
			{
				isChange = false;
			}
			return ret;
		}

		private void menuInsHeader_Click(object sender, System.EventArgs e)
		{
			// Inserts at the very start. The default header has no trailing line break, so one is
			// added to keep the header on its own lines; a header that already ends in a line
			// break is inserted as it is.
			textGrid.Select(0, 0);
			if(!Header.EndsWith("\n"))
			{
				textGrid.SelectedText = Header+"\n";
			}
			else
			{
				textGrid.SelectedText = Header;
			}
			// 挿入した文字列の先頭にカーソルを移動
			textGrid.SelectionStart = 0;
			textGrid.SelectionLength = 0;
		}

		private void menuInsFooter_Click(object sender, System.EventArgs e)
		{
			// Mirror of the header case: inserts at the end, putting a line break before the
			// footer unless it already starts with one, and leaves the caret at the end.
			textGrid.Select(textGrid.Text.Length, 0);
			if(!Footer.StartsWith("\n"))
			{
				textGrid.SelectedText = "\n"+Footer;
			}
			else
			{
				textGrid.SelectedText = Footer;
			}
			// 末尾にカーソルを移動
			textGrid.SelectionStart = textGrid.Text.Length;
			textGrid.SelectionLength = 0;
		}

		private void menuEditHeader_Click(object sender, System.EventArgs e)
		{
			// Editing the header changes only the field, not the grid text, and does not raise
			// isChange; the value is stored with the next project or settings write.
			HeaderForm hfo = new HeaderForm();
			hfo.Owner = this;
			hfo.IsHeader = true;
			hfo.Header = Header;
			DialogResult ret = hfo.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				Header = hfo.Header;
			}
		}

		private void menuEditFooter_Click(object sender, System.EventArgs e)
		{
			// The same dialog is reused for the footer; IsHeader false selects footer mode, and
			// its Header property carries the footer text.
			HeaderForm hfo = new HeaderForm();
			hfo.IsHeader = false;
			hfo.Header = Footer;
			DialogResult ret = hfo.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				Footer = hfo.Header;
			}
		}

		private void menuEditLine_Click(object sender, System.EventArgs e)
		{
			// The dialog works on the list passed in, and the list is taken back whatever the
			// dialog returns; the submenu is then rebuilt so item positions match list positions
			// again.
			CustomLineForm clof = new CustomLineForm();
			clof.Owner = this;
			clof.CustomLines = CustomLines;
			clof.ShowDialog(this);
			CustomLines = clof.CustomLines;
			UpdateCustomLineMenu();
		}

		/// <summary>
		/// Rebuilds the select-line submenu with one item per entry in list order, so an item's
		/// Index equals its entry's index in CustomLines, which menuLines_Click depends on. The
		/// context menu copy picks this up at its next rebuild.
		/// </summary>
		private void UpdateCustomLineMenu()
		{
			menuSelectLine.MenuItems.Clear();
			foreach(object o in CustomLines)
			{
				string[] line = (string[])o;
				MenuItem subitem = new MenuItem(line[0], new EventHandler(menuLines_Click));
				menuSelectLine.MenuItems.Add(subitem);
			}
		}

		/// <summary>
		/// Same as UpdateCustomLineMenu, for Patterns, whose positions menuPatterns_Click relies
		/// on.
		/// </summary>
		private void UpdatePatternMenu()
		{
			menuInsPattern.MenuItems.Clear();
			foreach(object o in Patterns)
			{
				string[] pattern = (string[])o;
				MenuItem subitem = new MenuItem(pattern[0], new EventHandler(menuPatterns_Click));
				menuInsPattern.MenuItems.Add(subitem);
			}
		}

		private void menuLines_Click(object sender, EventArgs e)
		{
			// Index is the position within the parent submenu, which is the same for the main menu
			// item and its context menu copy, so either one selects entry Index.
			int item = ((MenuItem)sender).Index;
			textGrid.CustomLineString = ((string[])CustomLines[item])[1];
		}

		private void menuPatterns_Click(object sender, EventArgs e)
		{
			int item = ((MenuItem)sender).Index;
			// The pattern's content replaces the current selection or goes in at the caret; a
			// multi-line pattern comes in as several lines.
			textGrid.SelectedText = ((string[])Patterns[item])[1];
		}

		private void menuEditPattern_Click(object sender, System.EventArgs e)
		{
			PatternForm pf = new PatternForm();
			pf.Owner = this;
			pf.Patterns = Patterns;
			pf.ShowDialog(this);
			Patterns = pf.Patterns;
			UpdatePatternMenu();
		}

		/// <summary>
		/// ツールバー上のボタンをクリックされた時の処理
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The clicked button is found by its position and matched against the index constants;
			// separators and any position without a constant do nothing.
			int idx = this.toolBar.Buttons.IndexOf(e.Button);
			switch(idx)
			{
				case NEW_PROJECT:
					NewProjectAction(); // プロジェクトの新規作成
					break;
				case OPEN_PROJECT:
					OpenProjectAction(); // プロジェクトを開く
					break;
				case SAVEPROJECT:
					SaveProjectAction(); // 上書き保存
					break;
				case SAVE_TEXT:
					SaveTextAction(); // テキストファイルとして保存
					break;
				// Toolbar mode buttons go through the Mode property, which keeps the menu checks,
				// the toggle buttons and the grid in step.
				case TEXT_MODE:
					Mode = Mode.Text;
					break;
				case LINE_MODE:
					Mode = Mode.Line;
					break;
				case BLINE_MODE:
					Mode = Mode.LineB;
					break;
				case CLINE_MODE:
					Mode = Mode.LineC;
					break;
				case LINE_EDGE:
					ShowLineForm(Cursor.Position.X, Cursor.Position.Y);
					break;
				case ALIGN_LEFT:
					this.SetTextAlign(TextAlign.Left);
					break;
				case ALIGN_CENTER:
					this.SetTextAlign(TextAlign.Center);
					break;
				case ALIGN_RIGHT:
					this.SetTextAlign(TextAlign.Right);
					break;
				case HELP:
					// Opens the help file named by helpProvider, the same call menuHelp_Click
					// makes.
					System.Windows.Forms.Help.ShowHelp(this, helpProvider.HelpNamespace);
					break;
			}
		}

		private void SetTextAlign(TextAlign align)
		{
			int pos = textGrid.SelectionStart;
			int start = textGrid.GetLineFromCharIndex(textGrid.SelectionStart);
			// Uses the last selected character, so a selection ending exactly at the start of a
			// line does not align that next line. With no selection the caret's own line is aligned.
			// SelectedText is used, because Mono's SelectionLength counts each line break twice.
			int end = Math.Max(start, textGrid.GetLineFromCharIndex(textGrid.SelectionStart+textGrid.SelectedText.Length-1));
			for(int i=start; i <= end; i++)
			{
				textGrid.SetRowAlign(i, align);
			}
			// If the text is now shorter than the saved caret position, the caret goes to its last
			// character instead.
			if(pos < textGrid.Text.Length)
				textGrid.SelectionStart = pos;
			else
				textGrid.SelectionStart = textGrid.Text.Length-1;
		}

		/// <summary>
		/// The dialog starts from the current four values, and they are replaced only on OK.
		/// </summary>
		private void menuDateFormat_Click(object sender, System.EventArgs e)
		{
			DateForm dtof = new DateForm();
			dtof.Owner = this;
			dtof.YearType = this.YearType;
			dtof.BreakType = this.BreakType;
			dtof.DispType = this.DispType;
			dtof.BreakString = this.BreakString;
			DialogResult ret = dtof.ShowDialog(this);
			if( ret == DialogResult.OK )
			{
				YearType =dtof.YearType;
				BreakType = dtof.BreakType;
				DispType = dtof.DispType;
				BreakString = dtof.BreakString;
			}
		}

		private void menuInsDate_Click(object sender, System.EventArgs e)
		{
			// Rows are indexed by the era number from JapaneseCalendar.GetEra minus one; JpnK
			// takes column 0 and jpnA column 1, each followed by the year within that era.
			string[,] eraData = new string[,]{{"明治", "M"}, {"大正", "T"}, {"昭和", "S"}, {"平成", "H"}, {"令和", "R"}};
			DateTime dt = DateTime.Now;
			JapaneseCalendar jc = new JapaneseCalendar();
			string year = "", month = "", day = "", breaks = "";
			// Picks the separator: slash, dot, the user's BreakString, or none for Kanji, which
			// instead appends a unit character to each part below.
			switch( BreakType )
			{
			case BreakType.Slash: // 年月日の部分を／で区切る
				breaks = "/";
				break;
			case BreakType.Kanji: // 年月日
				break;
			case BreakType.Dot: // 年月日の部分を.で区切る
				breaks = ".";
				break;
			case BreakType.Other: // 独自文字
				breaks = BreakString;
				break;
			}
			switch( YearType )
			{
			case YearType.Grg4:
				year = dt.ToString("yyyy");
				break;
			case YearType.Grg2:
				year = dt.ToString("yy");
				break;
			case YearType.JpnK:
				year = eraData[jc.GetEra(dt)-1, 0];
				year += jc.GetYear(dt).ToString();
				break;
			case YearType.jpnA:
				year = eraData[jc.GetEra(dt)-1, 1];
				year += jc.GetYear(dt).ToString();
				break;
			}
			// Month and day are always two digits.
			month = dt.ToString("MM");
			day   = dt.ToString("dd");
			if( BreakType == BreakType.Kanji )
			{
				year += "年";
				month += "月";
				day += "日";
			}
			string disp = "";
			// With Slash and Grg4, YMD follows the pattern yyyy/MM/dd, and Kanji gives
			// yyyy年MM月dd日; YM drops the day and MD drops the year. Any other DispType leaves disp
			// empty and inserts nothing.
			switch( DispType )
			{
			case DispType.YMD:
				disp = year+breaks+month+breaks+day;
				break;
			case DispType.YM:
				disp = year+breaks+month;
				break;
			case DispType.MD:
				disp = month+breaks+day;
				break;
			}
			// The result replaces the selection or goes in at the caret.
			textGrid.SelectedText = disp;
		}

		private void menuFind_Click(object sender, System.EventArgs e)
		{
			// FindForm is modeless and owned by this form; its search requests come back through
			// findForm_FindNext.
			findForm.Show();
		}

		private void menuNext_Click(object sender, System.EventArgs e)
		{
			// F3 with no search string yet opens the find form instead of searching.
			if(findForm.FindString.Length == 0)
			{
				findForm.Show();
			}
			else
			{
				if(FindNext() == false)
				{
					MessageBox.Show("\""+findForm.FindString+"\""+"は見つかりませんでした。",
									APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// A forward search runs from the end of the current selection to the end of the text, so
		/// repeating it steps past the match just selected: in abab with the first ab selected, the
		/// search starts at 2 and selects positions 2 and 3. A reverse search looks between 0 and
		/// the selection start with the Reverse flag, which gives the last match before the
		/// selection.
		/// </summary>
		private bool FindNext()
		{
			int target = textGrid.SelectionStart+textGrid.SelectionLength;
			int anchor = textGrid.SelectionStart;
			int pos=0;
			// An empty search reads as "not found"; Mono's RichTextBox.Find throws on it.
			if(findForm.FindString.Length == 0)
			{
				return false;
			}
			RichTextBoxFinds finds = RichTextBoxFinds.None;
			if(findForm.CheckMatchCase)
			{
				finds |= RichTextBoxFinds.MatchCase;
			}
			if(findForm.IsReverse)
			{
				// Nothing lies before position 0 or after the end, so these cases return false
				// without calling Find.
				if(anchor == 0)
				{
					return false;
				}
				finds |= RichTextBoxFinds.Reverse;
				pos = textGrid.Find(findForm.FindString, 0, anchor, finds);
			}
			else
			{
				if(target == textGrid.TextLength)
				{
					return false;
				}
				pos = textGrid.Find(findForm.FindString, target, textGrid.TextLength, finds);
			}
			// Find returns -1 when there is no match. Mono's RichTextBox.Find does not select the
			// match, so it is selected here.
			if(pos == -1)
			{
				return false;
			}
			else
			{
				textGrid.Select(pos, findForm.FindString.Length);
				return true;
			}
		}


		private void MainForm_Deactivate(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Created once in InitializeTextGrid and reused; every ShowLineForm call shows this same
		/// instance.
		/// </summary>
		private LineForm lineForm;
		/// <summary>
		/// Created in each constructor with this form as its owner.
		/// </summary>
		private FindForm findForm;

		/// <summary>
		/// The setter clears all four menu checks and toolbar toggles, then checks and pushes only
		/// the ones for the new mode and puts the grid into the matching layout and line weight. A
		/// value outside the four cases leaves everything cleared.
		/// </summary>
		private Mode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				menuModText.Checked = false;
				menuModLine.Checked = false;
				menuModLineB.Checked = false;
				menuModLineC.Checked = false;
				toolBarTextMode.Pushed = false;
				toolBarLineMode.Pushed = false;
				toolBarBLineMode.Pushed = false;
				toolBarCLineMode.Pushed = false;
				mode = value;
				switch(mode)
				{
				case Mode.Text:
					menuModText.Checked = true;
					// toolBar.Buttons[TEXT_MODE] is the same button as toolBarTextMode, so the
					// index constants must stay in step with the button order.
					toolBar.Buttons[TEXT_MODE].Pushed = true;
					textGrid.LayoutMode = LayoutMode.Text;
					break;
				case Mode.Line:
					menuModLine.Checked = true;
					toolBar.Buttons[LINE_MODE].Pushed = true;
					textGrid.LayoutMode = LayoutMode.HorizontalLine;
					textGrid.LineWeight = LineWeight.Single;	
					break;
				case Mode.LineB:
					menuModLineB.Checked = true;
					toolBar.Buttons[BLINE_MODE].Pushed = true;
					textGrid.LayoutMode = LayoutMode.HorizontalLine;
					textGrid.LineWeight = LineWeight.Double;	
					break;
				case Mode.LineC:
					menuModLineC.Checked = true;
					toolBar.Buttons[CLINE_MODE].Pushed = true;
					textGrid.LayoutMode = LayoutMode.HorizontalLine;	
					textGrid.LineWeight = LineWeight.Custom;	
					break;
				}
			}
		}

		/// <summary>
		/// x and y are screen coordinates from Cursor.Position. Show is modeless, and the chosen
		/// line is inserted by lineForm_VisibleChanged when the form hides.
		/// </summary>
		private void ShowLineForm(int x, int y)
		{
			lineForm.Location = new Point(x, y);
			lineForm.Show();
		}

		/// <summary>
		/// Rebuilds the mode checks from the grid's own state: a Text layout gives text mode, and
		/// otherwise the line weight picks normal, thick or custom; a weight matching none of them
		/// falls back to the text mode check.
		/// </summary>
		private void textGrid_ModeChanged(object sender, System.EventArgs e)
		{
			menuModText.Checked = false;
			menuModLine.Checked = false;
			menuModLineB.Checked = false;
			menuModLineC.Checked = false;
			toolBarTextMode.Pushed = false;
			toolBarLineMode.Pushed = false;
			toolBarBLineMode.Pushed = false;
			toolBarCLineMode.Pushed = false;
			Mode m=Mode.Text;
			if(textGrid.LayoutMode == LayoutMode.Text)
			{
				m=Mode.Text;
			}
			else if(textGrid.LineWeight == LineWeight.Single)
			{
				m=Mode.Line;
			}
			else if(textGrid.LineWeight == LineWeight.Double)
			{
				m=Mode.LineB;
			}
			else if(textGrid.LineWeight == LineWeight.Custom)
			{
				m=Mode.LineC;
			}
			switch(m)
			{
				case Mode.Text:
					menuModText.Checked = true;
					toolBar.Buttons[TEXT_MODE].Pushed = true;
					break;
				case Mode.Line:
					menuModLine.Checked = true;
					toolBar.Buttons[LINE_MODE].Pushed = true;
					break;
				case Mode.LineB:
					menuModLineB.Checked = true;
					toolBar.Buttons[BLINE_MODE].Pushed = true;
					break;
				case Mode.LineC:
					menuModLineC.Checked = true;
					toolBar.Buttons[CLINE_MODE].Pushed = true;
					break;
			}
			// The context menu's copies take shortcuts first, so they follow the mode too.
			menuEdit_Popup(this, EventArgs.Empty);

		}

		/// <summary>
		/// Modal; a new AboutForm is made for each call.
		/// </summary>
		private void ShowAbout()
		{
			AboutForm af = new AboutForm();
			af.ShowDialog(this);
		}

		private void menuAbout_Click(object sender, EventArgs e)
		{
			ShowAbout();
		}

		private void menuHelp_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Help.ShowHelp(this, helpProvider.HelpNamespace);
		}

		/// <summary>
		/// Sets the states of the main Edit menu items first and then rebuilds the context menu,
		/// because InitializeContextMenu copies whatever states those items have when it runs. Cut,
		/// copy and delete need a non-empty selection.
		/// </summary>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			menuUndo.Enabled = textGrid.CanUndo;
			menuRedo.Enabled = textGrid.CanRedo;
			menuCut.Enabled = (textGrid.SelectionLength != 0);
			menuCopy.Enabled = (textGrid.SelectionLength != 0);
			menuPaste.Enabled = textGrid.CanPaste;
			menuDelete.Enabled = (textGrid.SelectionLength != 0);
			// 罫線モードの時は、全て選択メニューは使用不能に
			menuAll.Enabled = (textGrid.LayoutMode == LayoutMode.Text);
			InitializeContextMenu();
		}

		/// <summary>
		/// Same state refresh as contextMenu_Popup; it also runs from ProcessCmdKey and
		/// textGrid_ModeChanged, not only when the menu opens.
		/// </summary>
		private void menuEdit_Popup(object sender, System.EventArgs e)
		{
			menuUndo.Enabled = textGrid.CanUndo;
			menuRedo.Enabled = textGrid.CanRedo;
			menuCut.Enabled = (textGrid.SelectionLength != 0);
			menuCopy.Enabled = (textGrid.SelectionLength != 0);
			menuPaste.Enabled = textGrid.CanPaste;
			menuDelete.Enabled = (textGrid.SelectionLength != 0);
			// 罫線モードの時は、全て選択メニューは使用不能に
			menuAll.Enabled = (textGrid.LayoutMode == LayoutMode.Text);
			InitializeContextMenu();
		}

		/// <summary>
		/// Windows raises the 編集 menu's Popup before one of its shortcuts runs; Mono does not, so
		/// the states are set here first.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// A Shortcut value equals the Keys combination it stands for, so Shortcut.CtrlZ
			// compares equal to Keys.Control with Keys.Z. A match only refreshes the states;
			// base.ProcessCmdKey still dispatches the key.
			foreach(MenuItem item in menuEdit.MenuItems)
			{
				if((Keys)item.Shortcut == keyData)
				{
					menuEdit_Popup(this, EventArgs.Empty);
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void textGrid_SizeChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Runs on every close that Closing allowed, so the current window size, options, header,
		/// footer, custom lines and patterns are kept for the next start whether or not the project
		/// was saved.
		/// </summary>
		private void MainForm_Closed(object sender, System.EventArgs e)
		{
			// アプリケーションの終了時は各種設定情報を記録
			SaveSettings(SettingsPath);
			SaveLibrary(LibraryPath);
		}

		private void lineForm_VisibleChanged(object sender, System.EventArgs e)
		{
			// VisibleChanged fires on both show and hide; only the hide inserts the form's Line at
			// the selection.
			if(lineForm.Visible == false)
			{
				textGrid.SelectedText = lineForm.Line;
			}
		}

		private void findForm_FindNext(object sender, System.EventArgs e)
		{
			// Searches only when the find form reports OK, then activates this form so the
			// selected match can be seen.
			if(findForm.DialogResult == DialogResult.OK)
			{
				if(FindNext() == false)
				{
					MessageBox.Show("\""+findForm.FindString+"\""+"は見つかりませんでした。",
						APP_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			this.Activate();
		}

	}
}
