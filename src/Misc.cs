using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using DxLibDLL;

/// <summary>
/// Small helpers shared by every part: random numbers, clamps, angles, strings, files, time,
/// dialogs and the end of the program.
/// Angles are degrees, counter-clockwise on the screen (y grows downward): 0 is right, 90 is up.
/// </summary>
public class Misc{
	static Random r = new Random();
	static long last_name;
	static Encoding enc = Encoding.GetEncoding(932);

	/// <summary>0..n inclusive.</summary>
	public int rand(int n){
		return r.Next(n+1);
	}
	public float rand(float n){
		return (float)(r.NextDouble()*n);
	}
	/// <summary>-n..n inclusive.</summary>
	public int rand2(int n){
		n = abs(n);
		return rand(n*2)-n;
	}
	public float rand2(float n){
		return rand(n*2)-n;
	}
	/// <summary>-1 or 1.</summary>
	public int rand2_1(){
		return rand(1)*2-1;
	}

	public int iover(int v,int min,int max){
		if(v < min) v = min;
		if(v > max) v = max;
		return v;
	}
	public float iover(float v,float min,float max){
		if(v < min) v = min;
		if(v > max) v = max;
		return v;
	}
	public int abs(int v){
		if(v < 0) return -v;
		return v;
	}
	public float abs(float v){
		if(v < 0) return -v;
		return v;
	}
	public float pow2(float v){
		return v*v;
	}
	public int pow_n(int a,int n){
		int v = 1;
		for(int i=0;i<n;i++) v *= a;
		return v;
	}

	public float cos_r(float len,float th){
		return (float)(len*Math.Cos(th*Math.PI/180));
	}
	public float sin_r(float len,float th){
		return (float)(-len*Math.Sin(th*Math.PI/180));
	}
	/// <summary>The angle of the vector dx, dy.</summary>
	public float th_cal(float dx,float dy){
		return (float)(Math.Atan2(-dy,dx)*180/Math.PI);
	}
	/// <summary>The angle from x1, y1 toward x2, y2.</summary>
	public float search(float x1,float y1,float x2,float y2){
		return th_cal(x2-x1,y2-y1);
	}
	public float length(float x1,float y1,float x2,float y2){
		return (float)Math.Sqrt(pow2(x2-x1)+pow2(y2-y1));
	}
	/// <summary>th brought into 0 (inclusive) .. 360.</summary>
	public float rad_supx(float th){
		th %= 360;
		if(th < 0) th += 360;
		return th;
	}

	public int strlength(string s){
		return s.Length;
	}
	public int strbyte(string s){
		return encoding_getbyte(s).Length;
	}
	public string substring(string s,int start,int len){
		return s.Substring(start,len);
	}
	public int indexof(string s,string t){
		return s.IndexOf(t,StringComparison.Ordinal);
	}
	/// <summary>The text between a and the next b.</summary>
	public string strcut(string s,string a,string b){
		s = strcut(s,a);
		return s.Substring(0,indexof(s,b));
	}
	/// <summary>The text after a.</summary>
	public string strcut(string s,string a){
		return s.Substring(indexof(s,a)+a.Length);
	}
	public int ci(string s){
		return int.Parse(s);
	}
	/// <summary>s without spaces, tabs and line breaks.</summary>
	public string Cleanly(string s){
		return s.Replace(" ","").Replace("\t","").Replace("\r","").Replace("\n","");
	}
	/// <summary>Pads s on the left with pad up to n characters (type is 1 at every caller).</summary>
	public string add_space_str2(string s,int n,int type,string pad = " "){
		while(s.Length < n) s = pad+s;
		return s;
	}
	/// <summary>Shift_JIS: full-width characters take two bytes.</summary>
	public byte[] encoding_getbyte(string s){
		return enc.GetBytes(s);
	}
	public string encoding_getstring(byte[] b){
		return enc.GetString(b);
	}

	public int file_check(string name){
		if(File.Exists(name)) return 1;
		return 0;
	}
	public string read_txt(string name){
		return File.ReadAllText(name);
	}
	public void write_txt(string name,string text){
		File.WriteAllText(name,text);
	}
	/// <summary>A new name from the time (yyyyMMddHHmmssfff) each call, later calls sorting after.</summary>
	public string filename_make(){
		long v = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
		if(v <= last_name) v = last_name+1;
		last_name = v;
		return ""+v;
	}

	/// <summary>Milliseconds.</summary>
	public long get_time(){
		return DateTime.UtcNow.Ticks/10000;
	}
	/// <summary>Holds until ms have passed since t1.</summary>
	public void wait(long t1,long now,int ms){
		long left = t1+ms-now;
		if(left > 0) System.Threading.Thread.Sleep((int)left);
	}

	public void msbox(string text){
		MessageBox.Show(text);
	}
	/// <summary>1 for yes, else 0.</summary>
	public int dialog_yesno(string text){
		if(MessageBox.Show(text,"",MessageBoxButtons.YesNo) == DialogResult.Yes) return 1;
		return 0;
	}
	public void end(){
		DX.DxLib_End();
	}
}
