/*
 * Decides at startup whether this copy of MMEditor may run, using a licence file in the
 * application folder and a trial record in the registry under HKLM\Software\SAKURA. ManageLicence
 * is the entry point. If the licence file exists, it returns true only when the file's stored hash
 * matches the hash of the current machine name. Otherwise it starts the trial or checks it, and on
 * every registry path it returns false with the trial days left in remains. AcceptLicence writes
 * that file once a key matches, so it must run after ManageLicence has set LicencePath to a full
 * path.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace MME
{
	/// <summary>
	/// 製品ライセンスを管理するクラスです。
	/// </summary>
	public partial class Licence
	{
		/// <summary>
		/// Holds a bare relative file name until ManageLicence prefixes the application folder;
		/// AcceptLicence then writes to whatever path this holds at that moment.
		/// </summary>
		public static string LicencePath = "attribute"; 
		/// <summary>
		/// Trial length stamped into a newly created registry entry, and also the source of remains
		/// on the first run.
		/// </summary>
		public static LicenceSpan Span = LicenceSpan.Week;
		public const string GUID = "{17DA357A-9455-4533-8C8F-602FEC2FBE18}";
		public const string ProjectName = "SAKURA";
		public const string ProductName = "MMEditor";
		/// <summary>
		/// ManageLicence checks the trial only while the stored URL equals this exactly; BadUrl
		/// differs by its trailing slash and marks an expired trial.
		/// </summary>
		public const string GoodUrl = "http://www.sample-author.example/app";
		public const string BadUrl = "http://www.sample-author.example/app/";

		/// <summary>
		/// ライセンスキー。
		/// 先ずは鍵になるキーを登録すること。
		/// </summary>
		internal static string[] LicenceKeys
		{
			// Builds a new array on each read; AcceptLicence compares the entered key against
			// every entry by exact string equality.
			get
			{
				return new string[]
				{
					"LICENCE_KEY_PLACEHOLDER"
				};
			}
		}

		/// <summary>
		/// レジストリを作成する。
		/// 登録済みならfalseを返却する。
		/// </summary>
		/// <returns></returns>
        public static bool CreateRegistry()
        {
            // The key lives under HKLM, so creating or deleting it needs write access there;
            // without it the registry calls throw.
            string parentName = String.Format(@"Software\{0}", ProjectName);

            // ライセンスは委譲しない
            using (RegistryKey HklmSoftwareGroup = Registry.LocalMachine.OpenSubKey(parentName))
            {
                if (HklmSoftwareGroup != null)
                {
                    // An existing key means the trial already started, so nothing is overwritten
                    // and the stored start date is kept.
                    return false;
                }
            }
            using (RegistryKey HklmSoftwareGroup = Registry.LocalMachine.CreateSubKey(parentName))
            {
                HklmSoftwareGroup.SetValue("URL", GoodUrl);

                // Stamps today's date and the current Span with the allowed flag cleared.
                int value = GetUninstallValue(DateTime.Now, Span, false);
                RegistryKey MMEditor = HklmSoftwareGroup.CreateSubKey(ProductName);
                MMEditor.SetValue("Name", ProductName);
                MMEditor.SetValue("Uninstall", value);
            }
            return true;
        }

		/// <summary>
		/// SoftWare\<punishname>を削除する。
		/// </summary>
		/// <returns></returns>
        public static bool DeleteRegistry()
        {
            string parentName = String.Format(@"Software\{0}", ProjectName);
            using (RegistryKey HklmSoftwareGroup = Registry.LocalMachine.OpenSubKey(parentName))
            {
                // 事前の登録は行われていないとする。そんな場所に存在してなかったら構わない
                if (HklmSoftwareGroup == null)
                {
                    return false;
                }
            }
            Registry.LocalMachine.DeleteSubKeyTree(parentName);
            return true;
        }

        /// <summary>
        /// Packs the date as its yyyyMMdd number shifted left 4 bits, the span in bits 1 to 3, and
        /// the flag in bit 0. For example, span value 3 and allowed true give low bits
        /// (3&lt;&lt;1)+1 = 7. The largest yyyyMMdd, 99991231, times 16 still fits in an int.
        /// </summary>
        public static int GetUninstallValue(DateTime dateTime, LicenceSpan span, bool isAllowed)
        {

            int dateValue = int.Parse(dateTime.ToString("yyyyMMdd"));

            int mediValue = (int)span;

            int allowdValue = isAllowed ? 1 : 0;

            int value = (dateValue << 4) + (mediValue << 1) + allowdValue;

            return value;
        }

        /// <summary>
        /// GetUninstallValue の逆変換。
        /// </summary>
        public static void GetValueFromUninstall(int value, out DateTime dateTime, out LicenceSpan span, out bool isAllowed)
        {
            dateTime = DateTime.ParseExact((value >> 4).ToString(), "yyyyMMdd", null);

            // The 3-bit mask round-trips only span values from 0 to 7.
            span = (LicenceSpan)((value >> 1) & 7);

            isAllowed = (value & 1) == 1;
        }

        /// <summary>
        /// Returns whether the key matched. The licence file is written only on a match, and an I/O
        /// failure there throws out of this method.
        /// </summary>
        public static bool AcceptLicence(string licenceKey)
		{
            //ライセンスキーと照合。
            bool isAllowed = false;
            foreach (string key in LicenceKeys)
            {
                if (licenceKey == key)
                {
                    isAllowed = true;
                    break;
                }
            }

            // それでもファイル生成に失敗したら、もう知らない。
            if (isAllowed)
            {
                // マシン名のハッシュ値を書き出す。幼稚だねぇ。
                int hash = Environment.MachineName.GetHashCode();

                // コアデータを書き出す。
                using (TextWriter writer = new StreamWriter(LicencePath))
                {
                    // タグを付くるべ
                    XmlTextWriter xtr = new XmlTextWriter(writer);
                    xtr.Formatting = Formatting.Indented;

                    // 基本プロパティなんぞ作るのマンドクセ
                    xtr.WriteStartDocument();
                    {
                        xtr.WriteStartElement(@"mmeditor");
                        {
                            // Writes the machine-name hash as integer text, which ManageLicence
                            // later compares with Convert.ToInt32.
                            xtr.WriteElementString(@"licence", XmlConvert.ToString(hash));
                            xtr.WriteElementString(@"date", XmlConvert.ToString(DateTime.Now));
                        }
                        xtr.WriteEndElement();

                    }
                    xtr.WriteEndDocument();
                    xtr.Close();
                }
            }

            return isAllowed;

        }

		/// <summary>
		/// ライセンスストアの１限を管理します。
		/// </summary>
		public static bool ManageLicence(string appPath, out int remains)
		{
			remains = 0;

			// 永続ファイルのパスを指定
			LicencePath = appPath + @"\" + LicencePath;

			// A licence file settles the result on its own, and this read sits outside the try, so
			// XML or parse errors propagate to the caller.
			if (File.Exists(LicencePath))
			{
				int hash = 0;

				//ライセンスを読み込む。
				using (TextReader reader = new StreamReader(LicencePath))
				using (XmlTextReader xtr = new XmlTextReader(reader))
				{
					// Stops the reader from resolving external resources named in the file.
					xtr.XmlResolver = null;
					while (xtr.Read())
					{
						XmlNodeType type = xtr.NodeType;

						if (type == XmlNodeType.Element && xtr.Name == @"licence")
						{
							//情報タグ
							xtr.Read();
							// The element's text node is read just after it; if no licence element
							// exists, hash stays 0 and the match fails.
							hash = Convert.ToInt32(xtr.Value);
						}
					}
					xtr.Close();
				}

				int machineHash = Environment.MachineName.GetHashCode();

				if (hash == machineHash)
				{
					//ライセンス認証に成功している場合
					return true;
				}

				return false;
			}

			try
			{
				//レジストリキーのパス
				string parentName = String.Format(@"Software\{0}", ProjectName);

				//ライセンスがあるのか調べる
				using (RegistryKey swrKey = Registry.LocalMachine.OpenSubKey(parentName, true))
				{
					//とりあえず、親キーが無ければ作る。このときに認証トライアルが始まる。
					if (swrKey == null)
					{
						// This is the first run: the trial starts now, remains reports its full
						// length, and the result is still false.
						if (CreateRegistry())
						{
							switch (Span)
							{
								case LicenceSpan.ThreeDays:
									remains = 3;

									break;
								case LicenceSpan.Week:
									remains = 7;
									break;
								case LicenceSpan.Month:
									remains = 30;
									break;
								case LicenceSpan.Once:
									break;
								case LicenceSpan.Unlimited:
									break;
							}

							return false;
						}

						return false;
					}

					//親キーとトライアルが無ければ失格。実行を許可しない。
					string url = (string)swrKey.GetValue(@"URL", @"");

                    // A BadUrl or missing URL skips the trial check and returns false with remains
                    // 0.
                    if (url.Equals(GoodUrl))
					{
						//子キーを確認する。
						using (RegistryKey subKey = swrKey.OpenSubKey(ProductName, true))
						{
							if (subKey == null)
							{
								return false;
							}

							// A missing value reads as 0 and counts as no trial.
							int getValue = (int)subKey.GetValue(@"Uninstall", 0);

							//セットされてなかったら失格。
							if (getValue == 0)
							{
								return false;
							}

							//情報の取り出し
							DateTime time;
							LicenceSpan span;
							bool isAllowed;

							GetValueFromUninstall(getValue, out time, out span, out isAllowed);

							// 経過日数を調べる
							TimeSpan spanTime = DateTime.Now.Subtract(time);
							// Whole days elapsed since midnight of the stamped date. For example,
							// Week stamped two days ago gives days 2 and remains 5; on day 7,
							// remains is 0 but the trial still holds.
							int days = spanTime.Days;

							// 試用期間内か調べる。
							bool isEmsor = false;

							switch (span)
							{
								case LicenceSpan.ThreeDays:
									isEmsor = (days <= 3);
									remains = 3 - days;
									break;
								case LicenceSpan.Week:
									isEmsor = (days <= 7);
									remains = 7 - days;
									break;
								case LicenceSpan.Month:
									isEmsor = (days <= 30);
									remains = 30 - days;
									break;
								case LicenceSpan.Unlimited:
									isEmsor = true;
									break;
								// Once leaves the trial flag false, so the trial ends on the first
								// check after it starts.
								case LicenceSpan.Once:
									break;
							}

							if (isEmsor)
							{
								//試用期間内
								return false;
							}

							//このPCは実行許可なし。
							getValue = GetUninstallValue(time, span, false);
							// Marks the trial as over by re-stamping the entry and switching the
							// URL to BadUrl, so later runs stop at the URL check.
							subKey.SetValue(@"Uninstall", getValue);

							swrKey.SetValue(@"URL",BadUrl);

							return false;
						}
					}
					return false;
				}
			}
			catch
			{
				// Any registry failure, such as missing access rights or an invalid stored date,
				// ends as not licensed with remains 0.
				return false;
			}
		}
	}
}
