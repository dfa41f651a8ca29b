/*
 * Wraps DxLib drawing calls in one canvas object that keeps the current draw color, the selected
 * font handle, a horizontal flip flag and a screen-shake offset. init must run before drawing
 * text: it allocates the capture tile arrays, registers a bundled font when font loading is on,
 * and creates the default font. Each frame, run counts down the shake started by swing_set and
 * recomputes swing_x and swing_y, which most image and text draw methods add to their coordinates.
 * Other members manage offscreen render targets, blend, brightness and clipping state, screen
 * captures cut into 40-pixel tiles, and PNG screenshots saved to disk with a one-file-per-save
 * cleanup.
 */
using System;
using System.IO;
using DxLibDLL;

using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.Drawing;
using System.Drawing.Text;



public class MainCanvas{
	/// <summary>
	/// Fixed screen size, used by drawRect culling, by setdrawareare and as the starting world
	/// size.
	/// </summary>
	private static int display_w = 640;
	private static int display_h = 480;

	/// <summary>
	/// World bounds for the image culling tests; they start equal to the display size and no code
	/// here changes them.
	/// </summary>
	int world_w = display_w;
	int world_h = display_h;
	
	/// <summary>
	/// Offset added in drawRect and setdrawarea; no code here assigns it, so it keeps its default
	/// of 0.
	/// </summary>
	int point_x;
	int point_y;

	/// <summary>
	/// Font handles indexed by font type: slots 0 and 1 are filled in init, slots 102 to 104 on
	/// first use by setfont_create. fontinitflag marks slots already built so each is created once.
	/// </summary>
	int[] fontbox = new int[124];
	int[] fontinitflag = new int[124];

	
	
	
	//グラフィック描画で使用する色
	int color;
	
	
	//反転しているかどうか
	int turnflag;
	
	/// <summary>
	/// Index into fontbox of the font that str, str2 and str4 draw with.
	/// </summary>
	int fonttype;

	/// <summary>
	/// Font type ids for score and menu text, each also used as its fontbox slot.
	/// </summary>
	public int F_SCORE_STR		= 102;
	public int F_SCORE_STR_MINI	= 103;
	public int F_MENU_STR		= 104;


	Misc m = new Misc();
	Summary s = new Summary();






	/// <summary>
	/// Full-screen capture handle, -1 when none exists; Screen_capture replaces it and the split
	/// methods delete it after cutting tiles.
	/// </summary>
	public int cap_image = -1;

	/// <summary>
	/// Tile grids indexed [column][row]; init gives each column 16 entries in the first grid and 12
	/// in the second.
	/// </summary>
	public int[][] cap_image_div = new int[16][];
	public int[][] cap_image_div2 = new int[16][];

	//スクリーンキャプチャ
	public string scrcap_dir = "";
	public string scrcap_name = "";


	/// <summary>
	/// swing_wait counts the frames left in a shake, with -1 meaning idle; swing_wait_max keeps the
	/// starting count for the progress math in run.
	/// </summary>
	int swing_wait;
	int swing_wait_max;

	/// <summary>
	/// The private font is registered before fontbox[1] is created, so that creation can look the
	/// font up by its name.
	/// </summary>
	public void init(){
		for(int i=0;i<16;i++){
			cap_image_div[i] = new int[16];
			cap_image_div2[i] = new int[12];
		}

		
		if(s.font_load != 0){
			SetPrivateFont();
		}
		
		fonttype = 0;
		// Slot 0 is the default font: -1 size and thickness are passed through, drawtype 0 is
		// plain rendering and font 0 passes a null name.
		fontbox[0] = createfont(-1,-1,0,0);
		
		
		
		if(s.font_load != 0){
			fontbox[1] = createfont(21,2,3,1);
		}
		
		
		setfont(0);
		
		// Start idle: a swing_wait of -1 makes run skip the shake math and leave both offsets at
		// 0.
		swing_wait = -1;
		swing_wait_max = 1;
		swing_type = 0;
		swing_power = 0;
		swing_x = 0;
		swing_y = 0;
		
	}
	
	
	
	int swing_type;
	int swing_power;
	
	int swing_x;
	int swing_y;
	
	
	private System.Drawing.Text.PrivateFontCollection fontCollection;

	/// <summary>
	/// Registers font data from memory with GDI so this process can use the font by name without
	/// installing it.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("gdi32.dll")]
	private static extern System.IntPtr AddFontMemResourceEx
	(System.IntPtr pFileView, uint cjSize,System.IntPtr pvResrved, System.IntPtr pNumFonts);

	/// <summary>
	/// Only the pass with i equal to 1 gets a filename; the other passes leave it empty and the
	/// length check skips them. A missing font file makes File.ReadAllBytes throw.
	/// </summary>
	unsafe private void SetPrivateFont(){
		
		fontCollection = new PrivateFontCollection();

		for(int i=0;i<=2;i++){
			string filename = "";
			if(i==1){
				filename = s.gamedata_directry() + "font/azuki.ttf";
			}

			if(m.strlength(filename) >= 1){
				byte[] data = File.ReadAllBytes(filename);
				// The byte array is pinned so GDI receives a fixed pointer for the call; the count
				// of added fonts is written into num.
				fixed(byte* pFontData = data){

					int num = 0;
					int * fontNum = &num;
					AddFontMemResourceEx((System.IntPtr)pFontData, (uint) data.Length, (System.IntPtr) 0, (System.IntPtr)fontNum);

				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Call once per frame. Offsets reset to 0 on each call, so they last only while a shake runs.
	/// With tm 10, the first call leaves swing_wait at 9 and gives r = 1*180/10 = 18.
	/// </summary>
	public void run(){
		swing_x = 0;
		swing_y = 0;
		if(swing_wait >= 0){
			swing_wait--;
			
			// Type 1 moves both axes, passing the cos_r and sin_r values of power and r through
			// rand2.
			if(swing_type == 1){
				float sr = swing_power;
				
				int r = (swing_wait_max - swing_wait) * 180 / swing_wait_max;
				
				swing_x = m.rand2((int)m.cos_r(sr,r));
				swing_y = m.rand2((int)m.sin_r(sr,r));
			}
			
			// Type 2 moves only vertically and flips the sign in alternating two-frame runs:
			// swing_wait % 4 of 0 or 1 negates the offset, 2 or 3 keeps it.
			if(swing_type == 2){
				float sr = swing_power;
				
				int r = (swing_wait_max - swing_wait) * 180 / swing_wait_max;
				
				swing_y = (int)m.sin_r(sr,r);
				
				if(swing_wait % 4 <= 1){
					swing_y *= -1;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Starts a shake of type 1 or 2 and replaces any shake in progress. run produces offsets on
	/// tm+1 calls, e.g. 11 for tm 10, since it still computes on the call where swing_wait reaches
	/// -1.
	/// </summary>
	public void swing_set(int type,int power,int tm){
		swing_type = type;
		swing_power = power;
		
		swing_wait = tm;
		swing_wait_max = tm;
	}
	
	
	public void turn(){
		// turnflag is the flip argument for DrawRotaGraph and DrawRectGraph and swaps corners in
		// the draw_Xrad_Image methods; it stays set until turnre.
		turnflag = 1;
	}
	public void turnre(){
		turnflag = 0;
	}
	
	
	
	/// <summary>
	/// The short aliases all end in setcolor with three channels.
	/// </summary>
	public void sc(int all){
		setcolor(all);
	}
	public void sc(int red,int green,int blue){
		setcolor(red,green,blue);
	}
	public void setcolor(int all){
		setcolor(all,all,all);
	}
	/// <summary>
	/// Each channel is clamped to 0..255 before GetColor, e.g. (300,-5,128) becomes (255,0,128).
	/// The stored color is used by the shape draws and str until the next call.
	/// </summary>
	public void setcolor(int red,int green,int blue){
		int[] rgb = new int[3];
		rgb[0] = red;rgb[1] = green;rgb[2] = blue;
		
		for(int i=0;i<=2;i++){
			if(rgb[i] < 0){
				rgb[i] = 0;
			}
			if(rgb[i] > 255){
				rgb[i] = 255;
			}
		}
		
		color = DX.GetColor(rgb[0],rgb[1],rgb[2]);
	}
	public void sc0(){
		setcolor(0,0,0);
	}
	public void sc1(){
		setcolor(255,255,255);
	}
	
	
	
	//線
	public void drawLine(float x1,float y1,float x2,float y2){
		DX.DrawLine((int)x1,(int)y1,(int)x2,(int)y2,color);
	}
	

	//四角形描画
	public void drawRect(int x,int y,int w,int h){
		// Unlike the six-argument overload, this one never culls and always fills.
		x += point_x;
		y += point_y;
		
		DX.DrawBox(x,y,x+w,y+h,color,1);
	}
	
	/// <summary>
	/// Returns 1 when drawn and 0 when culled against the display with a 1-pixel margin. A non-zero
	/// Center treats (x,y) as the middle, e.g. x 100, y 100, w 20, h 10 start the box at 90,95.
	/// </summary>
	public int drawRect(int x,int y,int w,int h,int Center,int FillFlag){
		if(Center != 0){
			x -= w / 2;
			y -= h / 2;
		}
		
		int bord = 1;
		int drawflag = 0;
		
		if(Center == 0){
			if(x+w >= -bord && x <= display_w+bord && y+h >= -bord && y <= display_h+bord){
				drawflag = 1;
			}
		}else{
			if(x+w >= -bord && x-w <= display_w+bord && y+h >= -bord && y-h <= display_h+bord){
				drawflag = 1;
			}
		}
		
		if(drawflag == 1){
			x += point_x;
			y += point_y;
			
			DX.DrawBox(x,y,x+w,y+h,color,FillFlag);
		}
		return drawflag;
	}
	
	//三角形描画
	public void drawTriangle(int x1,int y1,int x2,int y2,int x3,int y3,int FillFlag){
		DX.DrawTriangle(x1,y1,x2,y2,x3,y3,color,FillFlag);
	}	
	
	//円描画
	public void drawCircle(float x,float y,float r,int FillFlag){
		DX.DrawCircle((int)x,(int)y,(int)r,color,FillFlag);
	}
	
	
	//文字描画
	public void str(string st,float x,float y){
		// Text is skipped when y, after the shake offset, falls outside -30..481; x is not tested.
		x += swing_x;
		y += swing_y;
		if(y >= -30 && y <= 481){
			DX.DrawStringToHandle((int)x,(int)y,st,color,fontbox[fonttype]);
		}
	}
	
	public void str2(string st,float x,float y){
		x += swing_x;
		y += swing_y;
		if(y >= -30 && y <= 481){
			// Draws the text in black at the four diagonal offsets (±1,±1) to form an outline,
			// then in the current color on top.
			for(int i=-1;i<=1;i+=2){
				for(int j=-1;j<=1;j+=2){
					 DX.DrawStringToHandle((int)(x + i),(int)(y + j),st,DX.GetColor(0,0,0),fontbox[fonttype]);
				}
			}
			DX.DrawStringToHandle((int)x,(int)y,st,color,fontbox[fonttype]);
		}
	}
	
	public void str4(string st,float x,float y){
		// The fill is drawn twice, once inside str2 and once by str.
		str2(st,x,y);
		str(st,x,y);
	}
	
	
	//fonttype切り替え
	public void setfont_create(int type){
		//フォント切り替え
		if(fontinitflag[type] == 0 && type >= 1){
			// Marked before building, so a type matching none of the three ids is not tried again;
			// type must be below 124 to index the arrays.
			fontinitflag[type] = 1;
		
			int ty = type;
			//ここに設定を記述
			//フォントタイプ 0:標準 1:あずきフォント 2:ブラック 3:ブラック（ブーナン専用）
			if(ty == F_SCORE_STR){
			// All three fonts use thickness 7, antialiased drawing and font 1 in createfont; only
			// the size differs.
			fontbox[ty] = createfont(26,7,3,1);			//スコア表示
			}
			if(ty == F_SCORE_STR_MINI){
			fontbox[ty] = createfont(20,7,3,1);			//スコア表示(小さい方
			}
			if(ty == F_MENU_STR){
			fontbox[ty] = createfont(24,7,3,1);			//メニュー画面
			}
		}
	}
	
	public void setfont(int fonttype1){
		// When font loading is off, the selection is forced back to 0, so only the default font is
		// used.
		setfont_create(fonttype1);
		//あずきフォントは解放しとく
		if(fonttype1 == 1){
			m.end();
		}
		fonttype = fonttype1;
		if(s.font_load == 0){
			fonttype = 0;
		}
	}
	
	//フォント作成
	public int createfont(int size,int nick,int drawtype,int fonttype){
		
		// The fonttype parameter here hides the field of the same name. A value outside 0-3 keeps
		// this starting name, and 0 passes null.
		string str_font = "monofur";

		if(fonttype == 0){//標準
			str_font = null;
		}
		if(fonttype == 1){//あずき
			str_font = "あずきフォント";
		}
		if(fonttype == 2){//ブラック
			str_font = "M+ 1c black";
		}
		if(fonttype == 3){//ブラック2
			str_font = "M+ 1c blod";
		}
		
		//フォントタイプ 0:標準 1:あずきフォント 2:ブラック
		if(drawtype == 0){
			// drawtype picks the style: 0 plain, 1 edge, 2 antialiased with edge, 3 antialiased;
			// any other value returns -1 and creates nothing.
			return DX.CreateFontToHandle(str_font,size,nick,DX.DX_FONTTYPE_NORMAL,0);
		}
		if(drawtype == 1){
			return DX.CreateFontToHandle(str_font,size,nick,DX.DX_FONTTYPE_EDGE,0);
		}
		if(drawtype == 2){
			return DX.CreateFontToHandle(str_font,size,nick,DX.DX_FONTTYPE_ANTIALIASING_EDGE,0);
		}
		if(drawtype == 3){
			return DX.CreateFontToHandle(str_font,size,nick,DX.DX_FONTTYPE_ANTIALIASING,0);
		}
		
		return -1;
		
	}
	
	
	//透過色を設定
	public void load_image_back_color(int c1,int c2,int c3){
		// Affects images loaded afterwards, so it must run before the matching load_image calls.
		DX.SetTransColor(c1,c2,c3);
	}
	
	
	
	
	//画像読み込み
	public int load_image(string name){
		// The first handle loaded is kept in first_img_num. A failed load returns -1, which leaves
		// the slot open for the next load.
		int a = DX.LoadGraph(name);
		
		if(first_img_num == -1){
			first_img_num = a;
		}
		
		return a;
	}


	/// <summary>
	/// Loads the file, derives a full-size sub-image from it, deletes the original, and returns
	/// only the derived handle.
	/// </summary>
	public int load_image2(string name){
		int img = DX.LoadGraph(name);

		int gw,gh;

		DX.GetGraphSize(img,out gw,out gh);

		int img2 = DX.DerivationGraph(0,0,gw,gh,img);

		this.delete_graph(img);


		return img2;
	}

	
	//画像分割
	public int split_image(int img,int x,int y,int w,int h){
		// Returns a new handle for the w by h region at (x,y) of img.
		return DX.DerivationGraph(x,y,w,h,img);
	}

	//画像削除
	public int first_img_num = -1;
	public int delete_graph(int img){
		// A negative handle returns -1 without calling the library, so passing an unset -1 handle
		// does nothing.
		if(img >= 0){
			return DX.DeleteGraph(img);
		}
		return -1;
	}
	
	
	//画像判定
	public int image_check(Image img){
		// Returns 0 only for the -1 sentinel; any other value counts as present, even a deleted
		// handle.
		int check = 1;
		if(img.call() == -1){
			check = 0;
		}
		return check;
	}
	
	
	//画像描画
	public int drawImage(Image img,int x,int y){
		//画像を描画するか判定
		int gw,gh;
		
		// Treats (x,y) as the image center and culls with a 60-pixel margin around the world
		// bounds, then delegates at scale 1 and angle 0, where the test runs again after the shake
		// offset. Returns -1 when culled.
		DX.GetGraphSize(img.call(),out gw,out gh);
		
		int drawflag = 0;
		int bord = 60;
		if(x + gw/2 >= -bord && x - gw/2 <= world_w + bord && y + gh/2 >= -bord && y - gh/2 <= world_h + bord){
			drawflag = 1;
		}
		
		if(drawflag == 1){
			return drawImage(img,x,y,1 , 0);
		}
		
		return -1;
		
	}
	
	
	
	//回転（rad角度）
	public int drawImage(Image img,int x,int y,float large,float angle){
		
		x += swing_x;
		y += swing_y;
		
		//画像を描画するか判定
		int gw,gh;
		
		// Returns -1 when culled, otherwise the DrawRotaGraph result.
		DX.GetGraphSize(img.call(),out gw,out gh);
		
		int drawflag = 0;
		int bord = 60;
		if(x + gw/2 >= -bord && x - gw/2 <= world_w + bord && y + gh/2 >= -bord && y - gh/2 <= world_h + bord){
			drawflag = 1;
		}
		
		if(drawflag == 1){
			
			
			// Bilinear filtering is turned on only when the scale differs from 1 by at least 0.01
			// and reset to nearest afterwards, so scaled sprites are smoothed while 1:1 draws stay
			// sharp.
			if(large <= 0.99f || large >= 1.01f){
				Anti_aliasing();
			}

			float pi = 3.141592f;
			
			// The angle is in degrees, negated and converted to radians: 90 becomes about -1.5708.
			int result = DX.DrawRotaGraph(x,y,large ,-angle/360f*pi*2f, img.call(),1,turnflag);

			if(large <= 0.99f || large >= 1.01f){
				Anti_aliasing_re();
			}


			return result;
		}
		
		return -1;
	}
	
	

	
	
	//回転自在
	public int drawImage4(int img,int x,int y,float large,float angle){
		// Same rotation and flip as drawImage, but takes a raw handle and never culls.
		x += swing_x;
		y += swing_y;
		
		
		int gw,gh;
		
		DX.GetGraphSize(img,out gw,out gh);
		
		
		float pi = 3.141592f;
		
		return DX.DrawRotaGraph(x,y,large ,-angle/360f*pi*2f, img,1,turnflag);
		
	}
	
	
	
	public void drawImage(Image img,int x1,int y1,int x2,int y2,int x3,int y3,int x4,int y4){
		// Stretches the image onto the four given corners, with no shake offset, culling or flip.
		DX.DrawModiGraph(x1,y1,x2,y2,x3,y3,x4,y4,img.call(),1);
	}

	
	//反転画像描画
	public int drawturnImage(int img,int x,int y){
		// Always mirrors horizontally, whatever turnflag holds. (x,y) is the center, converted to
		// the top-left corner for DrawTurnGraph; culling uses a 40-pixel margin.
		x += swing_x;
		y += swing_y;
		
		//画像を描画するか判定
		int gw,gh;
		
		DX.GetGraphSize(img,out gw,out gh);
		int drawflag = 0;
		int bord = 40;
		if(x + gw/2 >= -bord && x - gw/2 <= world_w + bord && y + gh/2 >= -bord && y - gh/2 <= world_h + bord){
			drawflag = 1;
		}
		
		if(drawflag == 1){
			return DX.DrawTurnGraph(x-gw/2,y-gh/2,img,1);
		}
		
		return -1;
	}
		
	
	/// <summary>
	/// (x,y) is the top-left corner, so culling tests the full width and height with a 10-pixel
	/// margin; a culled draw returns 0, not -1.
	/// </summary>
	public int drawImage2(Image img,int x,int y){
		x += swing_x;
		y += swing_y;
	
		//画像を描画するか判定
		int gw,gh;
		
		DX.GetGraphSize(img.call(),out gw,out gh);
		
		int drawflag = 0;
		int bord = 10;
		if(x + gw >= -bord && x <= world_w + bord && y + gh >= -bord && y <= world_h + bord){
			drawflag = 1;
		}
		
		int result = 0;
		if(drawflag == 1){
			result = DX.DrawGraph(x,y,img.call(),1);
		}
		
		return result;
	}
	
	public int drawImage2(Image img,int x,int y,float large){
		x += swing_x;
		y += swing_y;
		
		int gw,gh;
		
		DX.GetGraphSize(img.call(),out gw,out gh);
		

		float pi = 3.141592f;
		
		// Scales around the top-left corner: a 64-wide image at scale 2 and x 10 gets its center
		// at 10 + 2*32 = 74, so its left edge stays at 10. No culling.
		return DX.DrawRotaGraph((int)(large*(gw/2f)+x),(int)(large*(gh/2f)+y),large ,0f*pi*2f, img.call(),1,turnflag);
		
	}
	
	
	//単純描画
	public int drawImage25(int img,float x,float y){
		// Float coordinates, with no shake offset, culling or flip.
		return DX.DrawGraphF(x,y,img,1);
	}
	

	
	//左右傾斜
	public void draw_Xrad_Image(int img,float x,float y,float large,float rad){
		x += swing_x;
		y += swing_y;
		
		int gw,gh;
		
		DX.GetGraphSize(img,out gw,out gh);
		
		float a = large*gw;
		float b = large*gh;
		
		// The half-width comes from cos_r of half the scaled width and rad, while the height stays
		// large*gh, centered on (x,y).
		int x1 = (int)x - (int)m.cos_r(a/2,rad);
		int y1 = (int)y - (int)b/2;
		
		int x2 = (int)x + (int)m.cos_r(a/2,rad);
		int y2 = (int)y - (int)b/2;
		
		int x3 = (int)x + (int)m.cos_r(a/2,rad);
		int y3 = (int)y + (int)b/2;
		
		int x4 = (int)x - (int)m.cos_r(a/2,rad);
		int y4 = (int)y + (int)b/2;
		
		Anti_aliasing();
		// With turnflag set, left and right corners swap, mirroring the image.
		if(turnflag == 1){
			int re = 0;
			re = x1;x1=x2;x2=re;
			re = x3;x3=x4;x4=re;
		}
		
		DX.DrawModiGraph(x1,y1,x2,y2,x3,y3,x4,y4,img,1);
		
		Anti_aliasing_re();
	}
		
	//拡大自在
	public void draw_Xrad_Image(int img,float x,float y,float large,float w_mag,float h_mag){
		x += swing_x;
		y += swing_y;
		
		int gw,gh;
		
		DX.GetGraphSize(img,out gw,out gh);
		
		float a = large*gw*w_mag;
		float b = large*gh*h_mag;
		
		// Corners form a rectangle centered on (x,y): a 100x50 image at large 1, w_mag 2, h_mag 1
		// spans x-100..x+100 and y-25..y+25.
		int x1 = (int)x - (int)(a/2);
		int y1 = (int)y - (int)b/2;
		
		int x2 = (int)x + (int)(a/2);
		int y2 = (int)y - (int)b/2;
		
		int x3 = (int)x + (int)(a/2);
		int y3 = (int)y + (int)b/2;
		
		int x4 = (int)x - (int)(a/2);
		int y4 = (int)y + (int)b/2;
		
		Anti_aliasing();
		if(turnflag == 1){
			int re = 0;
			re = x1;x1=x2;x2=re;
			re = x3;x3=x4;x4=re;
		}
		
		DX.DrawModiGraph(x1,y1,x2,y2,x3,y3,x4,y4,img,1);
		
		Anti_aliasing_re();
	}
	
	//拡大自在（y座標は上揃え固定
	public void draw_Xrad_Image2(int img,float x,float y,float large,float w_mag,float h_mag){
		x += swing_x;
		y += swing_y;
		
		int gw,gh;
		
		DX.GetGraphSize(img,out gw,out gh);
		
		float a = large*gw*w_mag;
		float b = large*gh*h_mag;
		
		int x1 = (int)x - (int)(a/2);
		// The top edge uses half the unscaled height, so large and h_mag move only the bottom
		// edge: gh 40 with h_mag 2 gives top y-20 and bottom y+40.
		int y1 = (int)y - (gh/2);
		
		int x2 = (int)x + (int)(a/2);
		int y2 = (int)y - (gh/2);
		
		int x3 = (int)x + (int)(a/2);
		int y3 = (int)y + (int)b/2;
		
		int x4 = (int)x - (int)(a/2);
		int y4 = (int)y + (int)b/2;
		
		Anti_aliasing();
		if(turnflag == 1){
			int re = 0;
			re = x1;x1=x2;x2=re;
			re = x3;x3=x4;x4=re;
		}
		
		DX.DrawModiGraph(x1,y1,x2,y2,x3,y3,x4,y4,img,1);
		
		Anti_aliasing_re();
	}
	
	
	//画像サイズ取得
	public int Image_size_w(int img){
		int bw = 0;int h = 0;
		DX.GetGraphSize(img,out bw ,out h );
		return bw;
	}
	public int Image_size_h(int img){
		int w = 0;int h = 0;
		
		DX.GetGraphSize(img,out w ,out h );
		return h;
	}
	
	//画像分割値で描画する
	public void drawrectImage(Image img,int x,int y,int x2,int y2,int w2,int h2){
		x += swing_x;
		y += swing_y;
		
		//画像を描画するか判定
		int gw,gh;
		
		DX.GetGraphSize(img.call(),out gw,out gh);
		
		int drawflag = 0;
		int bord = 1280;
		// Draws the w2 by h2 region at (x2,y2) with its top-left at (x,y), flipped by turnflag;
		// the 1280-pixel margin skips only images far off screen.
		if(x + gw/2 >= -bord && x - gw/2 <= world_w + bord && y + gh/2 >= -bord && y - gh/2 <= world_h + bord){
			drawflag = 1;
		}
		
		if(drawflag == 1){
			DX.DrawRectGraph(x,y,x2,y2,w2,h2,img.call(),1,turnflag);
		}
	}
	
	
	//グラフィックリソース確認
	public int img_check(int image){
		int chk = 0;
		// Same rule as image_check, for a raw handle: only -1 counts as missing.
		if(image != -1){
			chk = 1;
		}
		return chk;
	}
	
	
	
	//描画範囲設定
	public int[] memo1 = new int[4];
	public void setdrawarea(int x1,int y1,int w1,int h1){
		// The unshifted rectangle is saved in memo1 so setdrawareare2 can restore it later.
		memo1[0] = x1;
		memo1[1] = y1;
		memo1[2] = w1;
		memo1[3] = h1;
		
		x1 += point_x;
		y1 += point_y;
		DX.SetDrawArea(x1,y1,x1+w1,y1+h1);
	}
	public void setdrawareare(){
		// Clears clipping back to the full display.
		DX.SetDrawArea(0,0,display_w,display_h);
	}
	
	//座標指定のみ
	public void setdrawarea2(int x1,int y1,int w1,int h1){
		// Leaves memo1 alone, so a later setdrawareare2 returns to the last area given to
		// setdrawarea.
		x1 += point_x;
		y1 += point_y;
		DX.SetDrawArea(x1,y1,x1+w1,y1+h1);
	}
	public void setdrawareare2(){
		setdrawarea(memo1[0],memo1[1],memo1[2],memo1[3]);
	}
	
	
	//半透明
	public void setClear(int x){
		// x is the alpha, 0 to 255; setClearre stays in alpha mode at 255 rather than turning
		// blending off as setblendre does.
		DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, x);
	}
	
	public void setClearre(){
		DX.SetDrawBlendMode(DX.DX_BLENDMODE_ALPHA, 255);
	}
	
	
	
	

	public void setBright(int bright){
		setBright(bright,bright,bright);
	}
	public void setBright(int red,int green,int blue){
		DX.SetDrawBright(red,green,blue);
	}
	
	//値半分
	public void setBrightw(int red,int green,int blue){
		// Moves each channel halfway toward 255 with integer division: 0 becomes 128 and 100
		// becomes 178.
		DX.SetDrawBright(255-(255-red)/2,255-(255-green)/2,255-(255-blue)/2);
	}
	
	
	public void setBrightre(){
		setBright(255,255,255);
	}
	
	
	
	
	//アンチエイリアス描画
	public void Anti_aliasing(){
		// Applies to all later image draws until Anti_aliasing_re sets nearest filtering.
		DX.SetDrawMode(DX.DX_DRAWMODE_BILINEAR);
	}
	//アンチエイリアス描画解除
	public void Anti_aliasing_re(){
		DX.SetDrawMode(DX.DX_DRAWMODE_NEAREST);
	}
	
	
	
	
	
	//スクリーンキャプチャ
	public void Screen_capture(){
			// Frees the previous capture, then copies the draw screen's 640x480 area into a new
			// handle.
			if(cap_image != -1){
				delete_graph(cap_image);
			}
			cap_image = DX.MakeGraph(640,480);
			
			DX.GetDrawScreenGraph(0,0,640,480,cap_image);
	}
	
	
	//スクリーンキャプチャ分割
	public void Screen_capture_div(){
		
		int w = 40,h = 40;
		
		// Deletes cap_image after cutting, so Screen_capture must run again before the next split.
		for(int j=0;j<16;j++){
		for(int i=0;i<16;i++){	
			if(cap_image_div[i][j] != -1){
				delete_graph(cap_image_div[i][j]);
			}
			
			cap_image_div[i][j] = DX.DerivationGraph(i*w,j*h,w,h,cap_image);
		}
		}
		
		delete_graph(cap_image);
	}
	
	//スクリーンキャプチャ分割2
	public void Screen_capture_div2(){
		
		int w = 40,h = 40;
		
		// 16 columns by 12 rows of 40-pixel tiles cover the 640x480 capture exactly.
		for(int j=0;j<12;j++){
		for(int i=0;i<16;i++){	
			if(cap_image_div2[i][j] != -1){
				delete_graph(cap_image_div2[i][j]);
			}
			
			cap_image_div2[i][j] = DX.DerivationGraph(i*w,j*h,w,h,cap_image);
		}
		}
		
		delete_graph(cap_image);
	}
	
	
	//描画画像作成
	public int handlememo2 = -1;
	/// <summary>
	/// Redirects all drawing to a new offscreen screen without alpha; make_draw_img_re2 returns to
	/// the back buffer and hands back the handle, and make_draw_img_del2 frees it.
	/// </summary>
	public void make_draw_img2(int w,int h){
		handlememo2 = DX.MakeScreen(w,h,0);
		DX.SetDrawScreen(handlememo2);
	}
	
	public int make_draw_img_re2(){
		DX.SetDrawScreen(DX.DX_SCREEN_BACK);
		
		return handlememo2;
	}
	
	public void make_draw_img_del2(){
		if(handlememo2 != -1){
			delete_graph(handlememo2);
			// Resetting to -1 also makes screen_back2 fall back to the back buffer.
			handlememo2 = -1;
		}
	}
	
	
	public int handlememo = -1;
	public void make_draw_img(int w,int h,int alpha){
		// Same sequence as make_draw_img2 with its own handle; alpha 0 gives a screen with no
		// alpha channel, any other value one with it.
		int alp = 1;
		
		if(alpha == 0){
			alp = 0;
		}
		
		handlememo = DX.MakeScreen(w,h,alp);
		DX.SetDrawScreen(handlememo);
	}
	
	public int make_draw_img_re(){
		DX.SetDrawScreen(DX.DX_SCREEN_BACK);
		
		return handlememo;
	}
	
	public void make_draw_img_del(){
		if(handlememo != -1){
			delete_graph(handlememo);
			handlememo = -1;
		}
	}
	
	
	//描画モード
	public void setblend(int type,int per){
		int type2 = 0;
		
		// Types 1 to 5 pick alpha, add, subtract, MULA and inverse; any other type passes 0. per
		// is the blend amount.
		if(type == 1){
		type2 = DX.DX_BLENDMODE_ALPHA;
		}
		if(type == 2){
		type2 = DX.DX_BLENDMODE_ADD;
		}
		if(type == 3){
		type2 = DX.DX_BLENDMODE_SUB;
		}
		if(type == 4){
		type2 = DX.DX_BLENDMODE_MULA;
		}
		if(type == 5){
		type2 = DX.DX_BLENDMODE_INVSRC;
		}
		
		DX.SetDrawBlendMode(type2,per);
	}
	public void setblendre(){
		DX.SetDrawBlendMode(DX.DX_BLENDMODE_NOBLEND,255);
	}
	
	//画像にフィルタ処理
	public int graphfilter(int img,int type){
		int filtertype = 0;
		
		DX.GraphFilter(img,filtertype);
		
		return img;
	}
	
	public void graphfilter_re(int img){
		DX.GraphFilter(img,0);
	}
	
	
	
	//スクリーンキャプチャ
	public int screencap_flag;
	public void screencapture(){
		// Only raises the flag; the file is written when screencapture_save next runs.
		screencap_flag = 1;
	}
	
	public void screencapture_save(){
	
		// Clears the flag before saving, so one request writes one file.
		if(screencap_flag == 1){
			screencap_flag = 0;
			//まず次の保存先のディレクトリまでのpath取得
			string path = "";
			// Saves into the scrcap folder under the system path, named by filename_make plus
			// .png.
			path += s.system_pass();
			path += "scrcap/";
			scrcap_dir = path;

			//保存ファイル名決定
			string filename = m.filename_make();

			this.scrcap_name = filename + ".png";
			
			//保存(画像サイズは固定で..)
			string filepath = "";
			filepath += scrcap_dir;
			filepath += scrcap_name;
			DX.SaveDrawScreenToPNG(0,0,640,480,filepath,1);
			
			//フォルダの中の決められた数以上ならファイルを消していく
			if(s.sucreen_cap_save_num_type != 0 && s.sucreen_cap_save_num_type != 2){
				return;
			}
			int smemo = 0;
			string filepath2 = scrcap_dir;
			smemo = System.IO.Directory.GetFiles(filepath2).Length;
			
			if((s.sucreen_cap_save_num_type == 0 || s.sucreen_cap_save_num_type == 2) && 
				(smemo >= 100 && s.sucreen_cap_save_num_type == 0 || smemo >= 2 && s.sucreen_cap_save_num_type == 2)){
				//古いのから消していく
				string dirname = scrcap_dir;
			System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(dirname);
			System.IO.FileInfo[] fileinfos = dirinfo.GetFiles();
			// 名前の昇順にソートする
				Array.Sort(fileinfos, delegate(System.IO.FileInfo a, System.IO.FileInfo b){ 
					return a.Name.CompareTo(b.Name); 
					}); 
			// 先頭のファイルを1つ消す
			foreach (System.IO.FileInfo infos in fileinfos){ 
			      string fn = scrcap_dir + infos.Name;
				  System.IO.File.Delete(fn);
				  return;
			}
					
			}
		
		}
		
	}
	
	
	public void screen_back(){
		DX.SetDrawScreen(DX.DX_SCREEN_BACK);
	}
	
	public void screen_back2(){
		// Returns drawing to the make_draw_img2 screen if one exists, otherwise to the back
		// buffer.
		if(handlememo2 != -1){
			DX.SetDrawScreen(handlememo2);
		}else{
			DX.SetDrawScreen(DX.DX_SCREEN_BACK);
		}
	}
	
	
	
}
