/*
 * Lets the player type a new name for the fish passed to ShowUI, and sends it through AQ_Storage
 * after local checks. OnClick rejects, in order, names containing # or |, names longer than 10
 * weighted characters, and names the mask check flags; only then does it send and close. The
 * static isSending is reset on each show and blocks every click while true.
 */
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using System.Text;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class AQ_FishRename : BY_BasePanel
	{
		private const string TAG = "AQ_FishRename";
		public UIButton btn_close;
		public UIButton btn_confirm;
		public UIInput input_btn;
		public UILabel lab_name;
		private AQ_Fish fish;

		public static bool isSending;
		private string fishName;

		public static AQ_FishRename self = null;

		public override void Awake ()
		{
			self = this;
			base.Awake ();
		}

		public override void Start ()
		{
			base.Start ();

		}
		void Close ()
		{
			HideUI ();
		}

		public override void HideUI ()
		{
			base.HideUI ();

			// Clearing the input on every hide means no text is left over for the next open.
			input_btn.value = string.Empty;
		}

		public override void DestroyUI ()
		{
			base.DestroyUI ();

			self = null;
		}

		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			PlayUIOpenVClose ( 0 , null );

			isSending=false;
			fish = (AQ_Fish)objEx;
		}

		override protected void OnClick(GameObject go)
		{
			if (isSending)
				return;

			if( go == btn_close.gameObject )
			{
				PlayUIOpenVClose ( 1 , "Close" );
				return ;
			}
			if( go == btn_confirm.gameObject )
			{
				if (input_btn.value.Contains("#") || input_btn.value.Contains("|"))
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_322"));
					return;
				}

				if (GetLength(input_btn.value) > 10)
				{
					BY_AlertPanel.m_instance.Display("字符长度超过限制");
					return;
				}

				if (BY_GlobalData.isMaskWork(input_btn.value))
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"));
					// Only the mask-word rejection clears the input; the other two rejections keep
					// the text for editing.
					input_btn.value=string.Empty;
					return;
				}

				AQ_Storage.SendUpdateFishName( fish.id , input_btn.value );
				input_btn.value=string.Empty;
				PlayUIOpenVClose ( 1 , "Close" );
				return ;
			}
		}

		/// <summary>
		/// ASCII encoding turns every non-ASCII character into byte 63, which weighs 2; every other
		/// byte weighs 1. "ab" plus one Chinese character gives 1 + 1 + 2 = 4, so five Chinese
		/// characters (10) pass the rename limit and six (12) fail.
		/// </summary>
		public static int GetLength(string str)
		{
			if (str.Length == 0)
			{
				return 0;
			}
			else
			{
				//如果是数字,字母,符号等，一个算一个字符
				System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
				int tempLen = 0;
				byte[] s = ascii.GetBytes(str);
				for (int i = 0; i < s.Length; i++)
				{
					if (s[i] == 63)
					{
						//如果是全角，中文等算两个字符
						tempLen += 2;
					}
					else
					{
						tempLen += 1;
					}
				}
				return tempLen;
			}
		}
	}
}
