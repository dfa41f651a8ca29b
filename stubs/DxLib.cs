// Stand-in for the DxLib game library (DxLibDLL.DX): the members this game calls, with DxLib's
// names, argument orders and constant values. It draws with System.Drawing into a back-buffer
// bitmap shown in a WinForms window; there is no audio device, so sounds only keep time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DxLibDLL{
public static class DX{
	public const int TRUE = 1, FALSE = 0;
	public const int DX_SCREEN_BACK = -2;
	public const int DX_BLENDMODE_NOBLEND = 0, DX_BLENDMODE_ALPHA = 1, DX_BLENDMODE_ADD = 2, DX_BLENDMODE_SUB = 3, DX_BLENDMODE_MUL = 4, DX_BLENDMODE_INVSRC = 10, DX_BLENDMODE_MULA = 11;
	public const int DX_DRAWMODE_NEAREST = 0, DX_DRAWMODE_BILINEAR = 1;
	public const int DX_FONTTYPE_NORMAL = 0, DX_FONTTYPE_EDGE = 1, DX_FONTTYPE_ANTIALIASING = 2, DX_FONTTYPE_ANTIALIASING_EDGE = 3;
	public const int DX_PLAYTYPE_NORMAL = 0, DX_PLAYTYPE_BACK = 1, DX_PLAYTYPE_LOOP = 3;
	public const int DX_SOUNDDATATYPE_MEMNOPRESS = 0, DX_SOUNDDATATYPE_MEMPRESS = 2, DX_SOUNDDATATYPE_FILE = 3;
	public const int DX_INPUT_KEY_PAD1 = 0x1001, DX_INPUT_PAD1 = 1, DX_INPUT_PAD2 = 2, DX_INPUT_PAD3 = 3, DX_INPUT_PAD4 = 4, DX_INPUT_KEY = 0x1000;
	public const int PAD_INPUT_DOWN = 1, PAD_INPUT_LEFT = 2, PAD_INPUT_RIGHT = 4, PAD_INPUT_UP = 8, PAD_INPUT_1 = 16, PAD_INPUT_2 = 32, PAD_INPUT_3 = 64, PAD_INPUT_4 = 128, PAD_INPUT_5 = 256, PAD_INPUT_6 = 512, PAD_INPUT_7 = 1024, PAD_INPUT_8 = 2048, PAD_INPUT_9 = 4096, PAD_INPUT_10 = 8192;
	public const int KEY_INPUT_ESCAPE = 0x01, KEY_INPUT_2 = 0x03;
	public const int KEY_INPUT_TAB = 0x0F, KEY_INPUT_Q = 0x10, KEY_INPUT_W = 0x11, KEY_INPUT_R = 0x13, KEY_INPUT_RETURN = 0x1C, KEY_INPUT_A = 0x1E, KEY_INPUT_S = 0x1F, KEY_INPUT_D = 0x20, KEY_INPUT_F = 0x21;
	public const int KEY_INPUT_LSHIFT = 0x2A, KEY_INPUT_Z = 0x2C, KEY_INPUT_X = 0x2D, KEY_INPUT_C = 0x2E, KEY_INPUT_SPACE = 0x39;
	public const int KEY_INPUT_F12 = 0x58;
	public const int KEY_INPUT_NUMPAD8 = 0x48, KEY_INPUT_NUMPAD4 = 0x4B, KEY_INPUT_NUMPAD6 = 0x4D, KEY_INPUT_NUMPAD2 = 0x50;
	public const int KEY_INPUT_UP = 0xC8, KEY_INPUT_LEFT = 0xCB, KEY_INPUT_RIGHT = 0xCD, KEY_INPUT_DOWN = 0xD0;

	class Gr{ public Bitmap b; public Graphics g; public bool a; }
	class Fn{ public Font f; public TextRenderingHint h; }
	class Snd{ public int len, vol = 255, loop, pos; public long t0 = -1; }

	static Gr scratch;
	static int blend, alpha = 255, bright_r = 255, bright_g = 255, bright_b = 255;
	static InterpolationMode ip = InterpolationMode.NearestNeighbor;
	static List<Gr> graphs = new List<Gr>{ null };
	static List<Fn> fonts = new List<Fn>{ null };
	static List<Snd> sounds = new List<Snd>{ null };
	static int sw = 640, sh = 480, win = 1, notwin, ended, closed, sound_type;
	static double rate = 1;
	static Gr back = screen(640, 480, false), cur = back;
	static Form form;
	static Stopwatch clock = Stopwatch.StartNew();
	static Graphics wg;

	static ImageAttributes ia, ia0 = new ImageAttributes();
	static ColorMatrix cm = new ColorMatrix();
	static SolidBrush brush = new SolidBrush(Color.White);
	static Pen pen = new Pen(Color.White);
	static PointF[] p3 = new PointF[3];
	static Point[] t3 = new Point[3];
	static StringFormat sf = StringFormat.GenericTypographic;
	static Fn default_font = new Fn{ f = new Font(FontFamily.GenericSansSerif, 16, GraphicsUnit.Pixel), h = TextRenderingHint.SingleBitPerPixelGridFit };

	static int[] key = new int[256];
	static int[] kmap = new int[256];
	static int[] pad_keys = { KEY_INPUT_DOWN, KEY_INPUT_NUMPAD2, KEY_INPUT_LEFT, KEY_INPUT_NUMPAD4, KEY_INPUT_RIGHT, KEY_INPUT_NUMPAD6, KEY_INPUT_UP, KEY_INPUT_NUMPAD8 };
	static int[] pad_buttons = { KEY_INPUT_Z, KEY_INPUT_X, KEY_INPUT_C, KEY_INPUT_A, KEY_INPUT_S, KEY_INPUT_D, KEY_INPUT_Q, KEY_INPUT_W, KEY_INPUT_ESCAPE, KEY_INPUT_SPACE };

	static DX(){
		// Windows reports either Shift key as Keys.ShiftKey, so in this stub the right Shift key
		// also sets KEY_INPUT_LSHIFT, unlike DxLib, which tells the left and right Shift keys
		// apart.
		int[] pairs = { (int)Keys.Up, KEY_INPUT_UP, (int)Keys.Down, KEY_INPUT_DOWN, (int)Keys.Left, KEY_INPUT_LEFT, (int)Keys.Right, KEY_INPUT_RIGHT,
			(int)Keys.Z, KEY_INPUT_Z, (int)Keys.X, KEY_INPUT_X, (int)Keys.C, KEY_INPUT_C, (int)Keys.A, KEY_INPUT_A, (int)Keys.S, KEY_INPUT_S, (int)Keys.D, KEY_INPUT_D,
			(int)Keys.Q, KEY_INPUT_Q, (int)Keys.W, KEY_INPUT_W, (int)Keys.R, KEY_INPUT_R, (int)Keys.F, KEY_INPUT_F,
			(int)Keys.Escape, KEY_INPUT_ESCAPE, (int)Keys.Space, KEY_INPUT_SPACE, (int)Keys.Return, KEY_INPUT_RETURN, (int)Keys.Tab, KEY_INPUT_TAB,
			(int)Keys.ShiftKey, KEY_INPUT_LSHIFT, (int)Keys.LShiftKey, KEY_INPUT_LSHIFT, (int)Keys.F12, KEY_INPUT_F12, (int)Keys.D2, KEY_INPUT_2,
			(int)Keys.NumPad2, KEY_INPUT_NUMPAD2, (int)Keys.NumPad4, KEY_INPUT_NUMPAD4, (int)Keys.NumPad6, KEY_INPUT_NUMPAD6, (int)Keys.NumPad8, KEY_INPUT_NUMPAD8 };
		for(int i = 0; i < pairs.Length; i += 2) kmap[pairs[i]] = pairs[i + 1];
	}

	static Gr screen(int w, int h, bool a){
		Gr s = new Gr{ b = new Bitmap(w, h, PixelFormat.Format32bppArgb), a = a };
		gfx(s).Clear(a ? Color.Transparent : Color.Black);
		return s;
	}
	static Graphics gfx(Gr s){
		if(s.g == null){
			s.g = Graphics.FromImage(s.b);
			s.g.InterpolationMode = ip;
			s.g.SmoothingMode = SmoothingMode.None;
		}
		return s.g;
	}
	static Gr get(int h){ return h == DX_SCREEN_BACK ? back : h > 0 && h < graphs.Count ? graphs[h] : null; }
	static int add(Bitmap b){ graphs.Add(new Gr{ b = b }); return graphs.Count - 1; }
	static int clamp(int v){ return v < 0 ? 0 : v > 255 ? 255 : v; }
	static Color col(int c){ return Color.FromArgb(alpha, (c >> 16 & 255) * bright_r / 255, (c >> 8 & 255) * bright_g / 255, (c & 255) * bright_b / 255); }
	static void attr(){
		if(alpha == 255 && bright_r == 255 && bright_g == 255 && bright_b == 255){ ia = null; return; }
		cm.Matrix00 = bright_r / 255f; cm.Matrix11 = bright_g / 255f; cm.Matrix22 = bright_b / 255f; cm.Matrix33 = alpha / 255f;
		ia0.SetColorMatrix(cm);
		ia = ia0;
	}
	/// <summary>Draws the source rectangle of a graph onto the parallelogram through upper-left, upper-right and lower-left.</summary>
	static int blit(int h, float x1, float y1, float x2, float y2, float x3, float y3, float sx, float sy, float w, float hh){
		Gr s = get(h);
		if(s == null) return -1;
		p3[0] = new PointF(x1, y1); p3[1] = new PointF(x2, y2); p3[2] = new PointF(x3, y3);
		if(blend == DX_BLENDMODE_SUB){ sub(s.b, new RectangleF(sx, sy, w, hh)); return 0; }
		gfx(cur).DrawImage(s.b, p3, new RectangleF(sx, sy, w, hh), GraphicsUnit.Pixel, ia);
		return 0;
	}
	/// <summary>Subtractive blend: the source, placed on a scratch layer, is taken off the target's colour and alpha.</summary>
	static unsafe void sub(Bitmap src, RectangleF r){
		if(scratch == null || scratch.b.Width != cur.b.Width || scratch.b.Height != cur.b.Height) scratch = screen(cur.b.Width, cur.b.Height, true);
		Graphics g = gfx(scratch);
		g.Clear(Color.Transparent);
		g.Clip = gfx(cur).Clip;
		g.InterpolationMode = ip;
		g.DrawImage(src, p3, r, GraphicsUnit.Pixel, ia);
		float x4 = p3[1].X + p3[2].X - p3[0].X, y4 = p3[1].Y + p3[2].Y - p3[0].Y;
		Rectangle box = Rectangle.FromLTRB((int)Math.Min(Math.Min(p3[0].X, p3[1].X), Math.Min(p3[2].X, x4)) - 1, (int)Math.Min(Math.Min(p3[0].Y, p3[1].Y), Math.Min(p3[2].Y, y4)) - 1,
			(int)Math.Max(Math.Max(p3[0].X, p3[1].X), Math.Max(p3[2].X, x4)) + 2, (int)Math.Max(Math.Max(p3[0].Y, p3[1].Y), Math.Max(p3[2].Y, y4)) + 2);
		box.Intersect(new Rectangle(0, 0, cur.b.Width, cur.b.Height));
		if(box.Width <= 0 || box.Height <= 0) return;
		Rectangle all = new Rectangle(0, 0, cur.b.Width, cur.b.Height);
		BitmapData d = cur.b.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb), q = scratch.b.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		for(int y = box.Top; y < box.Bottom; y++){
			byte* dd = (byte*)d.Scan0 + y * d.Stride, qq = (byte*)q.Scan0 + y * q.Stride;
			for(int i = box.Left * 4; i < box.Right * 4; i += 4){
				int a = qq[i + 3];
				if(a == 0) continue;
				for(int c = 0; c < 3; c++) dd[i + c] = (byte)Math.Max(0, dd[i + c] - qq[i + c] * a / 255);
				if(cur.a) dd[i + 3] = (byte)Math.Max(0, dd[i + 3] - a);
			}
		}
		cur.b.UnlockBits(d);
		scratch.b.UnlockBits(q);
	}

	// Window and frame
	public static int ChangeWindowMode(int flag){ win = flag; if(form != null) fit(); return 0; }
	public static int SetGraphMode(int w, int h, int bits){ sw = w; sh = h; back = screen(w, h, false); cur = back; if(form != null) fit(); return 0; }
	public static int SetWindowSizeExtendRate(double r){ rate = r; if(form != null) fit(); return 0; }
	public static int SetNotWinFlag(int flag){ notwin = flag; return 0; }
	public static int DxLib_Init(){
		ended = 0;
		closed = 0;
		if(notwin != 0) return 0;
		form = new Form{ BackColor = Color.Black, MaximizeBox = false, StartPosition = FormStartPosition.CenterScreen };
		form.KeyDown += (o, e) => key[kmap[(int)e.KeyCode & 255]] = 1;
		form.KeyUp += (o, e) => key[kmap[(int)e.KeyCode & 255]] = 0;
		form.Deactivate += (o, e) => Array.Clear(key, 0, key.Length);
		form.FormClosed += (o, e) => closed = 1;
		form.Resize += (o, e) => { if(wg != null) wg.Dispose(); wg = null; };
		fit();
		form.Show();
		Application.DoEvents();
		return 0;
	}
	static void fit(){
		if(win != 0){
			form.WindowState = FormWindowState.Normal;
			form.FormBorderStyle = FormBorderStyle.FixedSingle;
			form.ClientSize = new Size((int)(sw * rate), (int)(sh * rate));
		}else{
			form.FormBorderStyle = FormBorderStyle.None;
			form.Bounds = Screen.PrimaryScreen.Bounds;
			form.WindowState = FormWindowState.Maximized;
		}
	}
	public static int ProcessMessage(){
		if(ended == 0 && form != null) Application.DoEvents();
		return ended != 0 || closed != 0 ? -1 : 0;
	}
	public static int ClearDrawScreen(){ gfx(cur).Clear(cur.a ? Color.Transparent : Color.Black); return 0; }
	/// <summary>
	/// Unlike DxLib's ScreenFlip, which by default waits for vertical sync, this stub copies the
	/// back buffer at once, so the frame pace comes only from the caller's own timing loop.
	/// </summary>
	public static int ScreenFlip(){
		if(form == null || closed != 0) return 0;
		if(wg == null) wg = form.CreateGraphics();
		Size c = form.ClientSize;
		float k = Math.Min(c.Width / (float)sw, c.Height / (float)sh);
		int w = (int)(sw * k), h = (int)(sh * k);
		wg.DrawImage(back.b, new Rectangle((c.Width - w) / 2, (c.Height - h) / 2, w, h), 0, 0, sw, sh, GraphicsUnit.Pixel);
		return 0;
	}
	public static int DxLib_End(){
		ended = 1;
		if(form != null && closed == 0) form.Close();
		return 0;
	}
	/// <summary>
	/// This stub counts from the moment the stub class starts its clock, unlike DxLib, which counts
	/// milliseconds since Windows started; only differences between two calls keep their meaning.
	/// </summary>
	public static int GetNowCount(){ return (int)clock.ElapsedMilliseconds; }

	// Keys and pads
	public static int CheckHitKey(int k){ return key[k]; }
	public static void stub_key(int k, int down){ key[k] = down; }
	public static int GetJoypadInputState(int type){
		int r = 0;
		// The pad types (DX_INPUT_PAD1 to DX_INPUT_PAD4) always give 0 in this stub, unlike DxLib,
		// which reads the attached joypads; only types that include the keyboard bit report
		// anything.
		if((type & DX_INPUT_KEY) == 0) return 0;
		for(int i = 0; i < 8; i++) if(key[pad_keys[i]] != 0) r |= 1 << (i / 2);
		for(int i = 0; i < 10; i++) if(key[pad_buttons[i]] != 0) r |= PAD_INPUT_1 << i;
		return r;
	}

	// Graphs
	public static int LoadGraph(string file){
		if(!File.Exists(file)) return -1;
		using(System.Drawing.Image i = System.Drawing.Image.FromFile(file)) return add(new Bitmap(i));
	}
	public static int DerivationGraph(int x, int y, int w, int h, int src){
		Gr s = get(src);
		if(s == null) return -1;
		return add(s.b.Clone(new Rectangle(x, y, w, h), PixelFormat.Format32bppArgb));
	}
	public static int MakeGraph(int w, int h){ return add(new Bitmap(w, h, PixelFormat.Format32bppArgb)); }
	public static int MakeScreen(int w, int h, int use_alpha){ graphs.Add(screen(w, h, use_alpha != 0)); return graphs.Count - 1; }
	public static int DeleteGraph(int h){
		Gr s = get(h);
		if(s == null || s == back) return -1;
		if(s.g != null) s.g.Dispose();
		s.b.Dispose();
		graphs[h] = null;
		return 0;
	}
	public static int GetGraphSize(int h, out int w, out int hh){
		Gr s = get(h);
		w = s == null ? 0 : s.b.Width;
		hh = s == null ? 0 : s.b.Height;
		return s == null ? -1 : 0;
	}
	public static int SetDrawScreen(int h){
		Gr s = get(h);
		if(s == null) return -1;
		cur = s;
		gfx(cur).ResetClip();
		cur.g.InterpolationMode = ip;
		return 0;
	}
	public static int GetDrawScreenGraph(int x1, int y1, int x2, int y2, int h){
		Gr s = get(h);
		if(s == null) return -1;
		Graphics g = gfx(s);
		g.CompositingMode = CompositingMode.SourceCopy;
		g.DrawImage(cur.b, new Rectangle(0, 0, x2 - x1, y2 - y1), x1, y1, x2 - x1, y2 - y1, GraphicsUnit.Pixel);
		g.CompositingMode = CompositingMode.SourceOver;
		return 0;
	}
	public static int SaveDrawScreenToPNG(int x1, int y1, int x2, int y2, string file, int compression){
		using(Bitmap b = cur.b.Clone(new Rectangle(x1, y1, x2 - x1, y2 - y1), PixelFormat.Format32bppArgb)) b.Save(file, ImageFormat.Png);
		return 0;
	}

	// Drawing
	public static int DrawGraph(int x, int y, int h, int trans){ return DrawGraphF(x, y, h, trans); }
	/// <summary>
	/// The trans argument is ignored in this stub, which always draws the graph's alpha. DxLib,
	/// given FALSE, draws without transparency.
	/// </summary>
	public static int DrawGraphF(float x, float y, int h, int trans){
		int w, hh;
		GetGraphSize(h, out w, out hh);
		return blit(h, x, y, x + w, y, x, y + hh, 0, 0, w, hh);
	}
	public static int DrawTurnGraph(int x, int y, int h, int trans){
		int w, hh;
		GetGraphSize(h, out w, out hh);
		return blit(h, x + w, y, x, y, x + w, y + hh, 0, 0, w, hh);
	}
	public static int DrawRectGraph(int dx, int dy, int sx, int sy, int w, int h, int handle, int trans, int turn){
		int l = turn != 0 ? dx + w : dx, r = turn != 0 ? dx : dx + w;
		return blit(handle, l, dy, r, dy, l, dy + h, sx, sy, w, h);
	}
	public static int DrawRotaGraph(int x, int y, double ex, double angle, int h, int trans, int turn = 0){
		int w, hh;
		GetGraphSize(h, out w, out hh);
		double c = Math.Cos(angle) * ex, s = Math.Sin(angle) * ex, l = turn != 0 ? w / 2.0 : -w / 2.0, t = -hh / 2.0;
		return blit(h, (float)(x + l * c - t * s), (float)(y + l * s + t * c), (float)(x - l * c - t * s), (float)(y - l * s + t * c), (float)(x + l * c + t * s), (float)(y + l * s - t * c), 0, 0, w, hh);
	}
	public static int DrawModiGraph(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int h, int trans){
		int w, hh;
		GetGraphSize(h, out w, out hh);
		// This stub maps the graph only onto the parallelogram through corners 1, 2 and 4 and
		// ignores x3, y3. DxLib stretches the graph over any four-cornered shape.
		return blit(h, x1, y1, x2, y2, x4, y4, 0, 0, w, hh);
	}
	public static int GetColor(int r, int g, int b){ return r << 16 | g << 8 | b; }
	public static int DrawBox(int x1, int y1, int x2, int y2, int color, int fill){
		if(fill != 0){
			brush.Color = col(color);
			gfx(cur).FillRectangle(brush, x1, y1, x2 - x1, y2 - y1);
		}else{
			pen.Color = col(color);
			gfx(cur).DrawRectangle(pen, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
		}
		return 0;
	}
	public static int DrawLine(int x1, int y1, int x2, int y2, int color){
		pen.Color = col(color);
		gfx(cur).DrawLine(pen, x1, y1, x2, y2);
		return 0;
	}
	public static int DrawCircle(int x, int y, int r, int color, int fill = 1){
		if(fill != 0){
			brush.Color = col(color);
			gfx(cur).FillEllipse(brush, x - r, y - r, r * 2, r * 2);
		}else{
			pen.Color = col(color);
			gfx(cur).DrawEllipse(pen, x - r, y - r, r * 2, r * 2);
		}
		return 0;
	}
	public static int DrawTriangle(int x1, int y1, int x2, int y2, int x3, int y3, int color, int fill){
		t3[0] = new Point(x1, y1); t3[1] = new Point(x2, y2); t3[2] = new Point(x3, y3);
		if(fill != 0){
			brush.Color = col(color);
			gfx(cur).FillPolygon(brush, t3);
		}else{
			pen.Color = col(color);
			gfx(cur).DrawPolygon(pen, t3);
		}
		return 0;
	}
	public static int SetDrawArea(int x1, int y1, int x2, int y2){ gfx(cur).SetClip(new Rectangle(x1, y1, x2 - x1, y2 - y1)); return 0; }
	/// <summary>
	/// Only the subtractive mode gets its own path in this stub; the ADD, MUL, INVSRC and MULA
	/// modes draw as plain alpha blending with param as opacity, unlike DxLib, which blends each in
	/// its own way.
	/// </summary>
	public static int SetDrawBlendMode(int mode, int param){ blend = mode; alpha = mode == DX_BLENDMODE_NOBLEND ? 255 : clamp(param); attr(); return 0; }
	public static int SetDrawBright(int r, int g, int b){ bright_r = clamp(r); bright_g = clamp(g); bright_b = clamp(b); attr(); return 0; }
	public static int SetDrawMode(int mode){
		ip = mode == DX_DRAWMODE_BILINEAR ? InterpolationMode.Bilinear : InterpolationMode.NearestNeighbor;
		gfx(cur).InterpolationMode = ip;
		return 0;
	}
	static int trans_r, trans_g, trans_b;
	/// <summary>
	/// The colour is kept but never applied in this stub, unlike DxLib, which makes that colour
	/// transparent in graphs loaded afterwards.
	/// </summary>
	public static int SetTransColor(int r, int g, int b){ trans_r = r; trans_g = g; trans_b = b; return 0; }
	/// <summary>
	/// This stub leaves the graph unchanged, unlike DxLib, which applies the filter to it.
	/// </summary>
	public static int GraphFilter(int h, int type){ return 0; }

	// Text
	public static int CreateFontToHandle(string name, int size, int thick, int font_type, int char_set){
		float px = size < 0 ? 16 : size;
		FontStyle st = thick >= 7 ? FontStyle.Bold : FontStyle.Regular;
		// In this stub font_type only chooses anti-aliasing, so the EDGE types draw no outline,
		// unlike DxLib; char_set is ignored.
		fonts.Add(new Fn{ f = name == null ? new Font(FontFamily.GenericSansSerif, px, st, GraphicsUnit.Pixel) : new Font(name, px, st, GraphicsUnit.Pixel),
			h = (font_type & DX_FONTTYPE_ANTIALIASING) != 0 ? TextRenderingHint.AntiAlias : TextRenderingHint.SingleBitPerPixelGridFit });
		return fonts.Count - 1;
	}
	public static int DrawStringToHandle(int x, int y, string text, int color, int handle){
		Fn f = handle > 0 && handle < fonts.Count ? fonts[handle] : default_font;
		brush.Color = col(color);
		gfx(cur).TextRenderingHint = f.h;
		cur.g.DrawString(text, f.f, brush, x, y, sf);
		return 0;
	}

	// Sound: no device; a handle keeps its length and play start so the game's timing holds.
	public static int SetCreateSoundDataType(int type){ sound_type = type; return 0; }
	public static int LoadSoundMem(string file){
		if(!File.Exists(file)) return -1;
		sounds.Add(new Snd{ len = wav_ms(file) });
		return sounds.Count - 1;
	}
	public static int LoadSoundMem2(string intro, string loop){
		if(!File.Exists(intro) || !File.Exists(loop)) return -1;
		sounds.Add(new Snd{ len = wav_ms(intro) + wav_ms(loop) });
		return sounds.Count - 1;
	}
	static Snd snd(int h){ return h > 0 && h < sounds.Count ? sounds[h] : null; }
	/// <summary>
	/// Any file without a RIFF header, or without a format chunk before its data chunk, gets length
	/// 0 in this stub, so CheckSoundMem reports it finished at once unless it loops. DxLib can play
	/// such files.
	/// </summary>
	static int wav_ms(string file){
		using(BinaryReader r = new BinaryReader(File.OpenRead(file))){
			if(Encoding.ASCII.GetString(r.ReadBytes(4)) != "RIFF") return 0;
			r.ReadBytes(8);
			int byte_rate = 0;
			while(r.BaseStream.Position + 8 <= r.BaseStream.Length){
				string id = Encoding.ASCII.GetString(r.ReadBytes(4));
				int n = r.ReadInt32();
				if(id == "data") return byte_rate > 0 ? (int)(n * 1000L / byte_rate) : 0;
				if(id == "fmt "){ r.ReadBytes(8); byte_rate = r.ReadInt32(); n -= 12; }
				r.BaseStream.Seek(n + (n & 1), SeekOrigin.Current);
			}
		}
		return 0;
	}
	public static int PlaySoundMem(int h, int type, int top = 1){
		Snd s = snd(h);
		if(s == null) return -1;
		s.loop = type == DX_PLAYTYPE_LOOP ? 1 : 0;
		s.t0 = GetNowCount() - (top != 0 ? 0 : s.pos);
		return 0;
	}
	public static int StopSoundMem(int h){
		Snd s = snd(h);
		if(s == null) return -1;
		if(s.t0 >= 0) s.pos = (int)(GetNowCount() - s.t0);
		s.t0 = -1;
		return 0;
	}
	public static int CheckSoundMem(int h){
		Snd s = snd(h);
		if(s == null) return -1;
		return s.t0 >= 0 && (s.loop != 0 || GetNowCount() - s.t0 < s.len) ? 1 : 0;
	}
	public static int DeleteSoundMem(int h){
		if(snd(h) == null) return -1;
		sounds[h] = null;
		return 0;
	}
	public static int ChangeVolumeSoundMem(int volume, int h){
		Snd s = snd(h);
		if(s == null) return -1;
		s.vol = volume;
		return 0;
	}
	public static int GetSoundTotalTime(int h){ Snd s = snd(h); return s == null ? -1 : s.len; }
	/// <summary>Milliseconds since play started (sound.cs divides by 1000 for seconds).</summary>
	public static int GetSoundCurrentTime(int h){
		Snd s = snd(h);
		if(s == null) return -1;
		return s.t0 >= 0 ? (int)(GetNowCount() - s.t0) : s.pos;
	}
}
}
