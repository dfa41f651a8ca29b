/*
 * FormMemo holds text and flag values for forms. SuperForm is a Form base whose super_init gives a
 * centred, fixed-size window without a maximize box, and whose key handling adds Ctrl+A select-all
 * in a focused TextBox.
 */
using System.Drawing ;
using System.Drawing.Imaging ;
using System.Windows.Forms;






//フォームのメモ
public class FormMemo
{
	public string		txt = "";					//テキストボックスの文
	public string		tweet_txt = "";				//ついーとするときの文
	public string		tweet_txt_memo = "";		//つぶやくときの文を保存するとき
	public string		pic_filename = "";			//画像を投稿するときのファイルの名前
	public string		ConsumerKeymemo = "";		//twitter認証のためのメモリ
	public string		ConsumerSecretmemo = "";	//twitter認証のためのメモリ2
	public string		PINcodememo = "";			//twitter認証のためのメモリ3
	public int			memo1;
	public int			send_pic_flag;				//画像を投稿するかどうか
	public int			tweetflag;
	public int			Consumer_sendflag;
}


public class Forms
{
}


//superform
public class SuperForm : Form
{
	public FormMemo		fm;
	public Font			font;





	//色々
	public void super_init()
	{
		// Kept only in the font field, which is null until this runs.
		this.font = new System.Drawing.Font( "ＭＳ ゴシック" , 12 , FontStyle.Regular );

		this.StartPosition = FormStartPosition.CenterParent;
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
	}




	//Ctrl+A でテキストボックス内の文字を全選択する
	protected override bool ProcessDialogKey(Keys keyData)
    {
        // Only exact Ctrl+A in a TextBox is consumed by returning true; anything else goes to the
        // base handling.
        if( keyData == ( Keys.A | Keys.Control ) )
        {
        	if( ActiveControl is TextBox )
        	{
	            TextBox focusTextBox = (TextBox) ActiveControl;
	            focusTextBox.SelectionStart = 0;
	            focusTextBox.SelectionLength = focusTextBox.Text.Length;
	            return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }
}
