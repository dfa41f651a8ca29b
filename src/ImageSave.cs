/*
 * Lazily loads game images into a fixed table indexed by type, number and frame, and hands them
 * out on request. set must supply the collaborators and init must fill the table before any
 * lookup. After that, loadcheck runs img_load_part, which on the first request for a (type,
 * number) pair maps it to a file name and a grid size. img_split_load then either stores one
 * handle or cuts a sprite sheet into per-frame handles. The shared loadmemo flags make each pair
 * go through this lookup at most once.
 */
using System;

//画像読み込み保存
public class ImageSave
{
    /// <summary>
    /// Table dimensions are 8 types, 32 numbers per type and 32 frames per number, so init creates
    /// 8 * 32 * 32 = 8192 Image objects; any index at or above these bounds throws
    /// IndexOutOfRangeException, and NUMBER_2 also caps how many cells one sheet may be cut into.
    /// </summary>
    private static int TYPE = 8;
    private static int NUMBER_1 = 32;
    private static int NUMBER_2 = 32;

    /// <summary>
    /// img[type][number][frame] holds one Image whose img_address receives a graphics handle;
    /// frames beyond what a file provides keep the Image created by init.
    /// </summary>
    public Image[][][] img = new Image[TYPE][][];
    /// <summary>
    /// One flag per (type, number): 0 means not yet attempted, 1 means img_load_part has already
    /// run its lookup for that pair.
    /// </summary>
    private int[][] loadmemo = new int[TYPE][];

    private Misc m;
    private MainCanvas g;
    private Summary s;

    /// <summary>
    /// Needed before any loading, because img_load_part and img_split_load use s for base paths and
    /// m and g for the length checks and graphics calls.
    /// </summary>
    public void set(Misc m, MainCanvas g, Summary s)
    {
        this.m = m;
        this.g = g;
        this.s = s;
    }

    //初期設定
    public void init()
    {
        // Every level is allocated explicitly because jagged arrays start with null rows; calling
        // loadcheck before init would hit a NullReferenceException.
        for (int a = 0; a < TYPE; a++)
        {
            loadmemo[a] = new int[NUMBER_1];
        }
        for (int a = 0; a < TYPE; a++)
        {
            for (int b = 0; b < NUMBER_1; b++)
            {
                loadmemo[a][b] = 0;
            }
        }
        for (int a = 0; a < TYPE; a++)
        {
            img[a] = new Image[NUMBER_1][];
        }
        for (int a = 0; a < TYPE; a++)
        {
            for (int b = 0; b < NUMBER_1; b++)
            {
                img[a][b] = new Image[NUMBER_2];
            }
        }
        for (int a = 0; a < TYPE; a++)
        {
            for (int b = 0; b < NUMBER_1; b++)
            {
                for (int c = 0; c < NUMBER_2; c++)
                {
                    img[a][b][c] = new Image();
                }
            }
        }
    }

    //画像チェック
    public Image loadcheck(int type, int number, int frame)
    {
        // Triggers the lazy load before indexing, so the first call for a pair may do file I/O
        // while later calls only read the table.
        img_load_part(type, number);
        return img[type][number][frame];
    }

    public void img_load_part(int type, int number)
    {
        // The flag is set before any file is touched, so a pair with no file name, or whose load
        // fails, is not tried again on later calls.
        if (loadmemo[type][number] == 0)
        {
            loadmemo[type][number] = 1;

            // Default base folder; type 2 replaces it with the character directory.
            string pass_img = s.res_pass();
            string name = "";
            // x_num is the number of columns and y_num the number of rows in the sheet; 1 and 1
            // means a single image. Laser files use one column of 20 rows, fire files ten columns
            // in one row.
            int x_num = 1;
            int y_num = 1;

            //bloks
            if (type == 0)
            {
                if (number == 0) { name = "blocks.png"; x_num = 9; }//default
                if (number == 1) { name = "explode1.png"; x_num = 12; }
                if (number == 2) { name = "explode2.png"; }
                if (number == 3) { name = "win.png"; }
                if (number == 4) { name = "lose.png"; }
                if (number == 5) { name = "cursor.png"; }
                if (number == 6) { name = "blocks2.png"; }//メイン画面ブロック
                if (number == 7) { name = "blockbreak.png"; x_num = 6; }
                if (number == 8) { name = "ready.png"; }
                if (number == 9) { name = "go.png"; }
                if (number == 10) { name = "laser/laser1.png"; y_num = 20; }
                if (number == 11) { name = "laser/laser2.png"; y_num = 20; }
                if (number == 12) { name = "laser/laser3.png"; y_num = 20; }
                if (number == 13) { name = "laser/laser4.png"; y_num = 20; }
                if (number == 14) { name = "laser/laser5.png"; y_num = 20; }
                if (number == 15) { name = "laser/laser6.png"; y_num = 20; }
                if (number == 16) { name = "laser/laser7.png"; y_num = 20; }
                if (number == 18) { name = "laser/laser9.png"; y_num = 20; }
                if (number == 20) { name = "fire/fire1_2.png"; x_num = 10; }
                if (number == 21) { name = "fire/fire2_2.png"; x_num = 10; }
                if (number == 22) { name = "fire/fire3_2.png"; x_num = 10; }
                if (number == 23) { name = "fire/fire4_2.png"; x_num = 10; }
                if (number == 24) { name = "fire/fire5_2.png"; x_num = 10; }
                if (number == 25) { name = "fire/fire6_2.png"; x_num = 10; }
                if (number == 26) { name = "fire/fire7_2.png"; x_num = 10; }
                if (number == 28) { name = "fire/fire9_2.png"; x_num = 10; }
            }
            //player objects
            if (type == 1)
            {
                if (number == 1) { name = "magic/star1.png"; x_num = 6; }
                if (number == 2) { name = "magic/star2.png"; x_num = 6; }
                if (number == 3) { name = "magic/star3.png"; x_num = 6; }
                if (number == 4) { name = "magic/star4.png"; x_num = 6; }
                if (number == 5) { name = "magic/star5.png"; x_num = 6; }
                if (number == 6) { name = "magic/star6.png"; x_num = 6; }
                if (number == 7) { name = "magic/star7.png"; x_num = 6; }
                if (number == 9) { name = "magic/star9.png"; x_num = 6; }
                if (number == 11) { name = "hardblock.png"; }
                if (number == 12) { name = "hardblock2.png"; }
                if (number == 13) { name = "allbreakblock.png"; x_num = 4; }
                if (number == 14) { name = "iceblock.png"; }
                if (number == 16) { name = "window/barup.png"; }
                if (number == 17) { name = "window/bardown.png"; }
                if (number == 18) { name = "window/barleft.png"; }
                if (number == 19) { name = "window/barright.png"; }
                if (number == 20) { name = "window/barblock.png"; }
                if (number == 21) { name = "item1.png"; x_num = 7; }
                if (number == 22) { name = "item2.png"; x_num = 7; }
                if (number == 23) { name = "item3.png"; x_num = 7; }
                if (number == 24) { name = "manastar.png"; x_num = 3; }
                if (number == 25) { name = "lift.png"; }
                if (number == 26) { name = "liftbreak.png"; }
                if (number == 27) { name = "out.png"; }
                if (number == 28) { name = "notice.png"; }
                if (number == 29) { name = "magic_circle.png"; }
                if (number == 30) { name = "bonus.png"; }
                if (number == 31) { name = "manastar2.png"; x_num = 8; }
            }
            //Character
            if (type == 2)
            {
                // Character files are found under the game data directory instead of the resource
                // path.
                pass_img = s.gamedata_directry() + "character/";
                if (number == 0) { name = "eryi/img/stand.png"; }
                if (number == 24) { name = "farta/img/stand.png"; }
            }
            if (type == 3)
            {
                if (number == 0) { name = "battlebg/bg1.png"; }
                if (number == 1) { name = "battlebg/bl1.png"; }
                if (number == 3) { name = "battlebg/bg2.png"; }
                if (number == 4) { name = "battlebg/bl2.png"; }
                if (number == 5) { name = "battlebg/earth2.png"; }
                if (number == 6) { name = "battlebg/bg3.png"; }
                if (number == 7) { name = "battlebg/bl3.png"; }
                if (number == 8) { name = "battlebg/earth3.png"; }
                if (number == 9) { name = "battlebg/bg4.png"; }
                if (number == 10) { name = "battlebg/bl4.png"; }
                if (number == 11) { name = "battlebg/earth4.png"; }
                if (number == 12) { name = "battlebg/bg5.png"; }
                if (number == 13) { name = "battlebg/bl5.png"; }
                if (number == 14) { name = "battlebg/earth5.png"; }
                if (number == 15) { name = "battlebg/bg6.png"; }
                if (number == 16) { name = "battlebg/bl6.png"; }
                if (number == 17) { name = "battlebg/earth6.png"; }
                if (number == 18) { name = "battlebg/bg7.png"; }
                if (number == 19) { name = "battlebg/bl7.png"; }
                if (number == 20) { name = "battlebg/earth7.png"; }
                if (number == 21) { name = "battlebg/bg8.png"; }
                if (number == 22) { name = "battlebg/bl8.png"; }
                if (number == 24) { name = "battlebg/bg9.png"; }
                if (number == 25) { name = "battlebg/bl9.png"; }
                if (number == 27) { name = "battlebg/bg10.png"; }
                if (number == 28) { name = "battlebg/bl10.png"; }
                if (number == 29) { name = "battlebg/earth10.png"; }
                if (number == 30) { name = "battlebg/bg11.png"; }
                if (number == 31) { name = "battlebg/bl11.png"; }
            }
            //UI
            if (type == 4)
            {
                if (number == 0) { name = "stand/eryi.png"; }
                if (number == 1) { name = "stand/farta.png"; }
                if (number == 4) { name = "window/talk.png"; }
                if (number == 6) { name = "fade/eryi.png"; }
                if (number == 7) { name = "fade/farta.png"; }
            }
            //main
            if (type == 6)
            {
                if (number == 0) { name = "logo.png"; }
                if (number == 1) { name = "menu_bg.png"; }
                if (number == 2) { name = "menu_bg2.png"; }
                if (number == 4) { name = "title.png"; }
                if (number == 5) { name = "title_logo.png"; }
                if (number == 6) { name = "chara/eryi/stand2.png"; x_num = 6; }
                if (number == 7) { name = "chara/farta/stand2.png"; x_num = 6; }
            }


            // Only pairs that got a file name reach the loader; unlisted numbers, and every number
            // of types 5 and 7, leave name empty and keep their default Images. Loading starts at
            // frame 0 so that sheets take the splitting branch.
            if (m.strlength(name) >= 1)
            {
                img_split_load(pass_img + name, type, number, 0, x_num, y_num);
            }
        }
    }

    //画像の分割読み込み
    private void img_split_load(String name, int type, int number, int frame, int x_num, int y_num)
    {
        if (m.strlength(name) >= 1)
        {
            // A single image, or any call with frame 1 or more, loads the whole file into that one
            // slot; img_load_part always passes frame 0.
            if ((x_num <= 1 && y_num <= 1) || frame >= 1)
            {
                img[type][number][frame].img_address = g.load_image(name);
            }
            else if (x_num >= 2 || y_num >= 2)
            {
                if (frame == 0)
                {
                    int graph = 0;
                    graph = g.load_image(name);

                    // Cells are cut only when the grid fits into the 32 frame slots; a larger grid
                    // leaves every frame unset, though the sheet is still loaded and released.
                    if (x_num * y_num <= NUMBER_2)
                    {
                        for (int a = 1; a <= y_num; a++)
                        {
                            for (int b = 1; b <= x_num; b++)
                            {
                                int img_x;
                                int img_y;
                                // Reads the sheet's pixel size through DxLib; the same handle is
                                // queried on every pass, so the result does not change within the
                                // loops.
                                DxLibDLL.DX.GetGraphSize(graph, out img_x, out img_y);
                                int x_count = x_num;
                                int y_count = y_num;
                                // Frames are numbered row by row as column + row * x_num. For
                                // explode1.png with 12 columns and a sheet 1200 pixels wide, b = 6
                                // gives frame 5, cut at x = 5 * 1200 / 12 = 500 with width 100.
                                // Integer division drops leftover pixels when the size is not a
                                // multiple of the grid.
                                img[type][number][(b - 1) + (a - 1) * (x_count)].img_address = g.split_image(graph, (b - 1) * img_x / x_count, (a - 1) * img_y / y_count, img_x / x_count, img_y / y_count);
                            }
                        }
                    }

                    // The whole-sheet handle goes to g.delete_graph once cutting is done; only the
                    // per-cell handles stay in img.
                    g.delete_graph(graph);
                }
            }
        }

    }
    
    public void run()
    {
    }

    public void draw()
    {
    }
}
