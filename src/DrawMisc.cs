/// <summary>
/// Shared drawing of panels, field cells, frames, the battle background and colour tints.
/// </summary>
public class DrawMisc : SetVoid{

	/// <summary>
	/// One panel. (x, y) is the point the field gives a cell, whose centre is (x+20, y+19).
	/// size 0 is 36 px, 1 is 18 px, 2 is the 22-px preview (garbage at size 2 is the 54-px icon
	/// of 36 blocks). 1..9 use blocks.png frame type-1, 10..12 manastar, 13 hardblock,
	/// 14 hardblock2, 15..18 allbreakblock; 100 and up is type-100 under iceblock; 99 outlines
	/// a start point. mode 1 and 2 dim the title's resting and falling blocks.
	/// </summary>
	public void panel_draw(int x,int y,int type,int size,int angle,int mode){
		float large = 1;
		if(size == 1) large = 0.5f;
		if(size == 2) large = 0.6f;
		if(size == 2 && type == 9) large = 1.5f;
		x += 20;
		y += 19;

		if(mode == 1) g.setBright(192);
		if(mode == 2) g.setBright(128);

		int t = type % 100;
		Image img = null;
		if(t >= 1 && t <= 9) img = im.loadcheck(0,0,t-1);
		if(t >= 10 && t <= 12) img = im.loadcheck(1,24,t-10);
		if(t == 13) img = im.loadcheck(1,11,0);
		if(t == 14) img = im.loadcheck(1,12,0);
		if(t >= 15 && t <= 18) img = im.loadcheck(1,13,t-15);
		if(img != null) g.drawImage(img,x,y,large,angle);

		if(type >= 100) g.drawImage(im.loadcheck(1,14,0),x,y,large,angle);

		if(type == 99){
			g.sc(255);
			g.drawRect(x,y,(int)(32*large),(int)(32*large),1,0);
		}

		if(mode >= 1) g.setBrightre();
	}

	/// <summary>
	/// A 36-px background cell centred at x, y.
	/// </summary>
	public void block_draw(int x,int y){
		g.drawImage(im.loadcheck(0,6,0),x,y);
	}

	/// <summary>
	/// The mark on a spawn cell, centred at x, y.
	/// </summary>
	public void block_out(int x,int y){
		g.drawImage(im.loadcheck(1,27,0),x,y);
	}

	/// <summary>
	/// A 6-px frame of bars just outside the area at top-left x, y, size w, h; bars are tiled
	/// from 32-px pieces. type 1 first darkens the area, for a menu window.
	/// </summary>
	public void boxdraw2(int x,int y,int w,int h,int type){
		if(type == 1){
			g.setClear(160);
			g.sc(0);
			g.drawRect(x,y,w,h,0,1);
			g.setClearre();
		}

		for(int i=0;i<w;i+=32){
			int l = w - i;
			if(l > 32) l = 32;
			g.drawrectImage(im.loadcheck(1,16,0),x+i,y-6,0,0,l,6);
			g.drawrectImage(im.loadcheck(1,17,0),x+i,y+h,0,0,l,6);
		}
		for(int i=0;i<h;i+=32){
			int l = h - i;
			if(l > 32) l = 32;
			g.drawrectImage(im.loadcheck(1,18,0),x-6,y+i,0,0,6,l);
			g.drawrectImage(im.loadcheck(1,19,0),x+w,y+i,0,0,6,l);
		}

		g.drawImage2(im.loadcheck(1,20,0),x-6,y-6);
		g.drawImage2(im.loadcheck(1,20,0),x+w,y-6);
		g.drawImage2(im.loadcheck(1,20,0),x-6,y+h);
		g.drawImage2(im.loadcheck(1,20,0),x+w,y+h);
	}

	/// <summary>
	/// The battle background s.use_bg_type at top-left x, y, with the next one fading in over it
	/// while s.use_bg_next_clear_tm counts up.
	/// </summary>
	public void bg_draw(int x,int y){
		bg_layer_draw(s.use_bg_type,x,y);

		if(s.use_bg_next_clear_tm >= 0 && s.use_bg_next_flag >= 0){
			g.setClear(m.iover(s.use_bg_next_clear_tm,0,255));
			bg_layer_draw(s.use_bg_next_flag,x,y);
			g.setClearre();
		}
	}

	//背景n: bg, bl, earth の順に重ねる (ImageSaveは31番まで。bg11にearthの枠は無い)
	void bg_layer_draw(int n,int x,int y){
		for(int i=0;i<=2;i++){
			if(n*3+i <= 31) g.drawImage2(im.loadcheck(3,n*3+i,0),x,y);
		}
	}

	/// <summary>
	/// Tints drawing with side n's colour: 0 green (1P), 1 pink (2P).
	/// </summary>
	public void chara_bright(int n){
		if(n == 0) g.setBright(180,255,180);
		if(n == 1) g.setBright(255,210,234);
	}

	/// <summary>
	/// Tints drawing with the colour of panel type c; other types leave the tint alone.
	/// </summary>
	public void color_box_bright(int c){
		if(c == 1 || c == 10) g.setBright(255,96,96);	//赤
		if(c == 2 || c == 11) g.setBright(96,128,255);	//青
		if(c == 3) g.setBright(96,255,96);			//緑
		if(c == 4) g.setBright(192,96,128);			//小豆
		if(c == 5) g.setBright(255,255,96);			//黄
		if(c == 6) g.setBright(192,96,255);			//紫
		if(c == 7) g.setBright(160,160,160);		//灰
		if(c == 12) g.setBright(255,216,64);		//金
	}
}
