/*
 * Persists settings, controller bindings, the high score and four text credentials in a 1024-byte
 * system file, and writes slot files from separate buffers. unity_savedata_exchange is one field
 * map used in both directions. savedata_set runs it in save mode and then packs the credentials
 * from offset 260, while savedata_load runs it in load mode and unpacks them. fileload and
 * filesave move savedata_box to and from system.dat. The slot methods write or read slotdata_box
 * and its 16384-byte copy.
 */
using System;

//セーブデータ読み込み保存
public class Savedata
{
    //[save.dat用の変数]
    //サイズ
    private static int savedata_max1 = 1024;
    /// <summary>
    /// Only init uses this bound; ReadAllBytes in fileload and quickload replaces savedata_box with
    /// an array of the file's own length.
    /// </summary>
    private int savedata_max = savedata_max1;
    public byte[] savedata_box = new byte[savedata_max1];

    //[mainsave.dat用の変数]
    private static int mainslotdata_max1 = 16384;
    private int mainslotdata_max = mainslotdata_max1;
    /// <summary>
    /// Receives the first 16384 bytes of slotdata_box in fileslotsave and is the buffer that slot
    /// files and backups are written from.
    /// </summary>
    public byte[] slotdata_boxmemo = new byte[mainslotdata_max1];
    
    //[slotdata.dat用の変数]
    private static int slotdata_max1 = 102400;
    private int slotdata_max = slotdata_max1;
    public byte[] slotdata_box = new byte[slotdata_max1];

    //SAVE,LOAD
    public int SAVE = 1;
    /// <summary>
    /// LOAD has no initializer, so it is 0, the value savedata_exchange treats as load; SAVE is 1,
    /// the store mode.
    /// </summary>
    public int LOAD;

    //初期化
    private Misc m;
    private MainCanvas g;
    private ImageSave im;
    private Summary s;
    private Input input;
    public void set(Misc m, MainCanvas g, ImageSave im, Input input, Summary s)
    {
        this.m = m;
        this.g = g;
        this.im = im;
        this.s = s;
        this.input = input;
    }
    public void init()
    {
        for (int a = 0; a < savedata_max; a++)
        {
            savedata_box[a] = 0;
        }
    }



    //ファイルを保存する。save.dat
    public void filesave()
    {
        savedata_set();
        try
        {
            System.IO.File.WriteAllBytes(s.system_pass() + "system.dat", savedata_box);
        }
        catch (Exception e)
        {
            m.msbox("エラー,ファイルの保存ができません\n " + e);
            m.end();
        }
    }



    //saveファイルからsave.datを抜き出ししてゲームに適応させる。
    //何回でも初期化されてしまう。
    public void fileload()
    {
        try
        {
            // On success the array is replaced by the file contents. On any exception, filesave
            // writes the in-memory values out and savedata_load reads them back, so a first run
            // keeps the values currently held.
            savedata_box = System.IO.File.ReadAllBytes(s.system_pass() + "system.dat");

        }
        catch (Exception)
        {
            //ファイルが存在しない場合
            filesave();
        }
        savedata_load();
    }
    //ファイルからセーブデータを読み込む
    public void quickload(Summary s)
    {
        try
        {
            // Only refills savedata_box and applies nothing to settings; any read error is
            // swallowed, leaving the buffer as it was.
            String file_pass = s.system_pass() + "system.dat";
            savedata_box = System.IO.File.ReadAllBytes(file_pass);
        }
        catch (Exception)
        {
        }
    }



    //値を相互に交換する。双方向送受信できます。
    public int savedata_exchange(int load_0_or_save_1, int num, int senddata, int var_byte_0_or_short_1_or_int_2)
    {
        // Mode 0 returns the stored value, and mode 1 writes senddata and returns it unchanged, so
        // callers can assign the result either way. Size 0 is one byte and size 2 four bytes
        // big-endian; other sizes return 0 and change nothing.
        int sendreturn = 0;

        if (load_0_or_save_1 == 0)
        {
            // Bytes are unsigned, so a byte read gives 0 to 255; a byte write keeps only the low 8
            // bits, while the full senddata is returned.
            if (var_byte_0_or_short_1_or_int_2 == 0) { sendreturn = savedata_box[num]; }
            if (var_byte_0_or_short_1_or_int_2 == 2)
            {
                // Rebuilds a big-endian int: 300 stored at offset 50 is bytes 0, 0, 1, 44, read
                // back as 256 + 44 = 300. A top byte of 128 or more shifts into the sign bit, so
                // negative values round-trip as well.
                sendreturn = (savedata_box[num] << 24) + (savedata_box[num + 1] << 16) + (savedata_box[num + 2] << 8) + savedata_box[num + 3];
            }
        }
        if (load_0_or_save_1 == 1)
        {
            if (var_byte_0_or_short_1_or_int_2 == 0) { sendreturn = senddata; savedata_box[num] = (byte)senddata; }
            if (var_byte_0_or_short_1_or_int_2 == 2)
            {
                sendreturn = senddata;

                //4byteに分割してつっこむ
                savedata_box[num] = (byte)(senddata >> 24); num++;
                savedata_box[num] = (byte)(senddata >> 16); num++;
                savedata_box[num] = (byte)(senddata >> 8); num++;
                savedata_box[num] = (byte)(senddata); num++;
            }
        }
        return sendreturn;
    }

    //これを使って初期化、セーブ、ロードなどを行う
    public void unity_savedata_exchange(int load_0_or_save_1)
    {
        // Fixed layout: byte 0 is a flag, bytes 1 to 7 settings, 50 to 53 the high score, 90 to 93
        // player numbers, 94 to 97 rotation values and 100 to 259 key bindings; offset 260 onward
        // belongs to the credential blocks.
        var a = load_0_or_save_1;
        //ヘッダー
        savedata_exchange(a, 0, 1,0); //前回起動フラグ

        //システムデータ
        s.bgm_vol = savedata_exchange(a, 1, (byte)s.bgm_vol, 0); 
        s.se_vol = savedata_exchange(a, 2, (byte)s.se_vol, 0); 
        s.voice_vol = savedata_exchange(a, 3, (byte)s.voice_vol, 0); 
        s.draw_count_max = savedata_exchange(a, 4, (byte)s.draw_count_max, 0); 
        s.bright_level = savedata_exchange(a, 5, (byte)s.bright_level, 0); 
        s.windows_mode = savedata_exchange(a, 6, (byte)s.windows_mode, 0); 
        s.game_open_size = savedata_exchange(a, 7, (byte)s.game_open_size, 0); 
        s.pc.hi_score = savedata_exchange(a, 50, s.pc.hi_score, 2);

        //コントローラ情報
        for (int b = 0; b < 4; b++)
        {
            input.player_num[b] = savedata_exchange(a, 90 + b, input.player_num[b], 0);
        }
        for (int i = 0; i < 4; i++)
        {
            s.pc.rote_save[i] = savedata_exchange(a, 94 + i, s.pc.rote_save[i], 0);
        }
        for (int i = 0; i < 4; i++)
        {
            for (int c = 0; c <= 9; c++)
            {
                // Each binding takes four bytes at 100 + c * 4 + i * 40, so player i owns a
                // 40-byte block of ten entries; the last entry (c = 9, i = 3) sits at 256 to 259,
                // just before the credentials.
                input.input_save_box[c][i] = savedata_exchange(a, 100 + c * 4 + i * 40, input.input_save_box[c][i], 2);
            }
        }
    }

    //セーブ作業。
    private void savedata_set()
    {
        unity_savedata_exchange(SAVE);

        //twitter歩データ
        int startnum = 260;
        for (int tw = 0; tw <= 3; tw++)
        {
            String str = "";
            if (tw == 0) { str = s.tw.ConsumerKey; }
            if (tw == 1) { str = s.tw.ConsumerSecret; }
            if (tw == 2) { str = s.tw.AccessToken; }
            if (tw == 3) { str = s.tw.AccessTokenSecret; }

            int seniteichi = m.strbyte(str);
            savedata_box[startnum] = (byte)(seniteichi);
            if (savedata_box[startnum] > 60) { savedata_box[startnum] = 60; }
            startnum++;
            byte[] byte1 = m.encoding_getbyte(str);
            for (int a = 0; a < 60; a++)
            {
                if (a < seniteichi)
                {
                    // The key is the byte's offset from 260, so the first data byte of the first
                    // block uses 1 and later blocks keep counting; savedata_load computes the same
                    // offsets to undo it.
                    savedata_box[startnum] = Encryption(byte1[a], startnum - 260, 0);
                }
                else
                {
                    savedata_box[startnum] = 0;
                }
                startnum++;
            }
        }
    }

    //これを使ってロードを行う
    private void savedata_load()
    {
        unity_savedata_exchange(LOAD);
        // Must follow the exchange so that the second field copies the value just read from the
        // file.
        s.game_open_size_memo = s.game_open_size;

        //twitter歩データ
        int startnum = 260;
        for (int tw = 0; tw <= 3; tw++)
        {
            // The stored length sizes the buffer, and all 60 data bytes are stepped over whatever
            // it is, keeping startnum aligned with the next block.
            int seniti = savedata_box[startnum]; startnum++;
            byte[] byte1 = new byte[seniti];
            int a;
            for (a = 0; a < 60; a++)
            {
                if (a < seniti)
                {
                    byte1[a] = Encryption_re(savedata_box[startnum], startnum - 260, 0);
                }
                startnum++;
            }
            String str = m.encoding_getstring(byte1);
            if (tw == 0) { s.tw.ConsumerKey = str; }
            if (tw == 1) { s.tw.ConsumerSecret = str; }
            if (tw == 2) { s.tw.AccessToken = str; }
            if (tw == 3) { s.tw.AccessTokenSecret = str; }
        }
    }


    //スロットのファイル保存。
    //slotdataをここで作る。
    public void fileslotsave(int slotnum)
    {
        // Also rewrites the system file, then saves only the first 16384 bytes of the 102400-byte
        // slot buffer to savedata/slotN.dat.
        slot_save(0);
        filesave();
        for (int a = 0; a < mainslotdata_max; a++)
        {
            slotdata_boxmemo[a] = slotdata_box[a];
        }
        try
        {
            System.IO.File.WriteAllBytes(s.system_pass() + "savedata/slot" + slotnum + ".dat", slotdata_boxmemo);
        }
        catch (Exception e)
        {
            m.msbox("エラー,ファイルの保存ができません\n " + e);
            m.end();
        }
    }

    public void fileslotload(int slotnum)
    {
    }


    //みす箱にバックアップ
    public void filesave_backup(int slotnum)
    {
        // Writes slotdata_boxmemo, so it holds whatever the last fileslotsave copied; there is no
        // try/catch here, so an I/O error reaches the caller.
        String dir_pass = s.system_pass() + "backupdata/";

        String name = m.filename_make();
        System.IO.File.WriteAllBytes(dir_pass + name + ".dat", slotdata_boxmemo);

        var cs = System.IO.Directory.GetFiles(dir_pass);
    }

    public void fileslotsave2(int slotnum)
    {
        // Interruption slots store the whole 102400-byte buffer instead of the 16384-byte copy.
        slot_save(1);
        try
        {
            System.IO.File.WriteAllBytes(s.system_pass() + "savedata/interruption_slot" + slotnum + ".dat", slotdata_box);
        }
        catch (Exception e)
        {
            m.msbox("エラー,中断ファイルの保存ができません\n " + e);
            m.end();
        }
    }

    public void fileslotload2(int slotnum)
    {
        try
        {
            // Replaces slotdata_box with the file contents, whose length may differ from 102400;
            // slot_load(1) runs after the try/catch either way.
            slotdata_box = System.IO.File.ReadAllBytes(s.system_pass() + "savedata/interruption_slot" + slotnum + ".dat");
        }
        catch (Exception e)
        {
            //ファイルが存在しない場合
            m.msbox("中断データがないよん\n" + e);
            m.end();
        }
        slot_load(1);
    }

    public void interruption_delete()
    { 
    }
    /// <summary>
    /// Adds (count * 137) % 255 to the byte, wrapping modulo 256, and Encryption_re subtracts the
    /// same amount, so the pair restores any byte for any count. For count 2 the offset is 274 %
    /// 255 = 19. type is not used.
    /// </summary>
    public byte Encryption(byte byte1, int count, int type)
    {
        byte returnbyte = byte1;
        byte person = (byte)((count * 137) % 255);
        returnbyte = (byte)(byte1 + person);
        return returnbyte;
    }
    public byte Encryption_re(byte byte1, int count, int type)
    {
        byte returnbyte = byte1;
        byte person = (byte)((count * 137) % 255);
        returnbyte = (byte)(byte1 - person);
        return returnbyte;
    }

    //---スロットから保存---
    private void slot_save(int type)
    {
    }
    //---スロット上のデータをロード---
    private void slot_load(int type)
    {
    }

    public void character_only_load(int slot, int player)
    {
    }

    public void run()
    {
    }

    public void draw()
    {
    }
}
