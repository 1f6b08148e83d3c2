/*
 * Derives fixed-length printable strings from seed strings and checks candidates against them, and
 * encodes or decodes text with a position-keyed shift over a 95-character alphabet. pwd64, pwd32
 * and pwd16 each run in two modes: an empty first argument returns the generated string, while a
 * non-empty one is compared character by character and yields "OK" or "NG". The wrappers take
 * their seeds from ic_z fields, so results repeat for the same configuration. pwd32check expects
 * the value pwd32set returns when given pwd64's 64-character output, and pwd and pwd15 only
 * generate.
 */
using System;
using System.Windows.Forms;

class ic_password
{
    // 64文字のパスワードを生成
    public static string pwd64(string i_s, ic_z i_z)
    {
        // An empty candidate returns "NG" instead of generating, so this overload can only verify
        // a string, never produce one.
        if ("" == i_s) return "NG";
        else return pwd64(i_s, i_z.setup_s, i_z.server_name_s);
    }
 
    public static string pwd64(string i_s, string i_compa_s, string i_compu_s)
    {
        //生成用パスワード材料を英大小英字に任意に付与
            string i_compa = i_compa_s + "meREn" + i_compa_s + "hirotsugU";
            string i_compu = i_compu_s + "rinKa" + i_compu_s + "yoshIRo";
            char w_c;
            int w_i = 0, w_i1 = 8, w_i2 = 31, w_i5, w_i6;
            string w_out_s = "";
            w_i = 0;
            // Each seed folds into its state value with a multiplier that includes the running
            // state itself; int arithmetic wraps silently on overflow in the default unchecked
            // context.
            for (; i_compa.Length > w_i; w_i++) w_i1 += i_compa[w_i] * (w_i + 8 + w_i1);
            w_i = 0;
            for (; i_compu.Length > w_i; w_i++) w_i2 += i_compu[w_i] * (w_i + 24 + w_i2);
            for (w_i = 0; 64 > w_i; w_i++)
            {
                // Wrapping can leave a state negative, so it is made positive before it is used in
                // a remainder for indexing.
                if (w_i1 < 0) w_i1 = -w_i1;
                if (w_i2 < 0) w_i2 = -w_i2;
                // w_i2 was seeded from i_compu but picks from i_compa, and w_i1 the reverse, so
                // every step mixes both seeds.
                w_i5 = w_i2 % i_compa.Length;
                w_i6 = w_i1 % i_compu.Length;
                w_i2 = i_compa[w_i5] * (w_i + w_i2 + 11) + (w_i * 8 + w_i5 * 24);
                w_i1 = i_compu[w_i6] * (w_i + w_i1 + 6) + (w_i * 8 + w_i6 * 31);
                // Masking with 0xfe0 and shifting by 5 keeps bits 5 to 11, giving 0 to 127; for a
                // product of 0x1234 the mask leaves 0x220 and the shift gives 17.
                w_c = (char)((0xfe0 & (4 * w_i1 + 11 * w_i) * (3 * w_i2 + 6 * w_i)) >> 5);
                // Codes below '!' are raised by 48, so 17 becomes 65 ('A'), and 127 becomes a
                // space, which keeps every character within ASCII 32 to 126.
                if ('!' > w_c) w_c += (char)48;
                if (127 == w_c) w_c = ' ';
                // Generate mode appends; check mode returns "NG" as soon as the candidate is
                // shorter or differs at this position, and characters past the 64th are not
                // compared.
                if ("" == i_s) w_out_s += w_c;
                else if (i_s.Length <= w_i || w_c != i_s[w_i]) return "NG";
            }
            // In check mode nothing was appended, so reaching this point means all 64 positions
            // matched.
            if ("" != i_s && "" == w_out_s) w_out_s = "OK";
            return w_out_s;
    }

    public static string pwd32set(string i_s, ic_z i_z)
    {
        // i_s must be non-empty, because pwd32 divides by the length of its first seed.
        return pwd32("", i_s, i_z.system_s + i_z.lang_system_s);
    }

    public static Boolean pwd32check(string i_s, ic_z i_z)
    {
        // Keys pwd32 with the 64-character string generated from setup_s and server_name_s, so it
        // accepts pwd32set's result only when pwd32set was given that same string.
        if ("OK" == pwd32(i_s, ic_password.pwd64("", i_z.setup_s, i_z.server_name_s), i_z.system_s + i_z.lang_system_s)) return true;
        else return false;
    }


    // 32文字のパスワードを生成
    // i_compa_s、i_compu_sでパスワードを作るので同じ2文字列が入力ならば同じパスワードができる
    private static string pwd32(string i_s, string i_compa_s, string i_compu_s)
    {
        string i_compa = i_compa_s;
        string i_compu = i_compu_s;
        char w_c;
        int w_i = 0, w_i1 = 11, w_i2 = 6, w_i5, w_i6;
        string w_out_s = "";
        // Unlike pwd64, no text is appended and the state is not fed back into its own multiplier;
        // an empty seed makes the remainders below throw DivideByZeroException.
        for (w_i = 0; i_compa.Length > w_i; w_i++) w_i1 += i_compa[w_i] * (w_i + 4);
        for (w_i = 0; i_compu.Length > w_i; w_i++) w_i2 += i_compu[w_i] * (w_i + 3);
        for (w_i = 0; 32 > w_i; w_i++)
        {
            if (w_i1 < 0) w_i1 = -w_i1;
            if (w_i2 < 0) w_i2 = -w_i2;
            w_i5 = w_i2 % i_compa.Length;
            w_i6 = w_i1 % i_compu.Length;
            w_i2 = i_compa[w_i5] * (w_i + w_i2 * 23) + w_i5;
            w_i1 = i_compu[w_i6] * (w_i + w_i1 * 29) + w_i6;
            // Same 0 to 127 extraction and printable remap as pwd64 but with other coefficients,
            // so the two generators give different strings for equal seeds.
            w_c = (char)((0xfe0 & (57 * w_i1 + 24 * w_i) * (59 * w_i2 + 31 * w_i)) >> 5);
            if ('!' > w_c) w_c += (char)48;
            if (127 == w_c) w_c = ' ';
            if ("" == i_s) w_out_s += w_c;
            else if (i_s.Length <= w_i || w_c != i_s[w_i]) return "NG";

        }
        if ("" != i_s && "" == w_out_s) w_out_s = "OK";
        return w_out_s;
    }

    // 16文字のパスワードを生成
    // i_compa_s、i_compu_sでパスワードを作るので同じ2文字列が入力ならば同じパスワードができる
    public static string pwd16(string i_s, string i_2_s, ic_z i_z)
    {
        // The appended text keeps both seeds non-empty; the result depends only on setup_s and
        // i_2_s.
        return pwd16(i_s, i_z.setup_s + "TAkesOno", i_2_s + "HirotsugU");
    }

    public static string pwd16(string i_s, string i_compa_s, string i_compu_s)
    {
        char w_c;
        int w_i = 0, w_i1 = 11, w_i2 = 6, w_i5, w_i6;
        string w_out_s = "";
        for (w_i = 0; i_compa_s.Length > w_i; w_i++) w_i1 += i_compa_s[w_i] * (w_i + 4 + w_i1);
        for (w_i = 0; i_compu_s.Length > w_i; w_i++) w_i2 += i_compu_s[w_i] * (w_i + 3 + w_i2);
        for (w_i = 0; 16 > w_i; w_i++)
        {
            if (w_i1 < 0) w_i1 = -w_i1;
            if (w_i2 < 0) w_i2 = -w_i2;
            w_i5 = w_i2 % i_compa_s.Length;
            w_i6 = w_i1 % i_compu_s.Length;
            w_i2 = i_compa_s[w_i5] * (w_i + w_i2 + 24) + (w_i * 57 + w_i5 * 8);
            w_i1 = i_compu_s[w_i6] * (w_i + w_i1 + 31) + (w_i * 8 + w_i6 * 59);
            // Keeps bits 4 to 10 of the difference, giving 0 to 127; codes below 33 are raised by
            // 33, so 0 becomes '!' and 32 becomes 'A'.
            w_c = (char)((0x7f0 & (11 * w_i1 - 6 * w_i2)) >> 4);
            if ((uint)'!' > w_c) w_c += (char)33;
            if (127 == w_c) w_c = ' ';
            if ("" == i_s) w_out_s += w_c;
            else if (i_s.Length <= w_i || w_c != i_s[w_i]) return "NG";
        }
        if ("" != i_s && "" == w_out_s) w_out_s = "OK";
        return w_out_s;
    }

    private static string pwddb(string i_s, string i_s1_s, string i_s2_s, string i_s3_s, string i_out_s)
    //パスワードエンコードデコード i_s:パスワード i_s1_s:条件文字1 i_s2_s:条件文字2 i_s3_s:条件文字3 i_out_s:IN=エンコード OUT=デコード
    {
        int w_i = 0, w_i4, w_i5, w_i6, w_i7, w_i8, w_i9, w_i10, w_i14;
        string w_out_s = "";
        w_i5 = 4;
        w_i6 = 3;
        w_i7 = 2;
        string w_s0 = "1234567890";
        string w_s2 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string w_s3 = "abcdefghijklmnopqrstuvwxyz";
        string w_s4 = " !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\";
        // The alphabet holds 95 characters, 33 symbols including space, then lower case, digits
        // and upper case, and every shift is taken modulo this length.
        string w_s5 = w_s4 + w_s3 + w_s0 + w_s2;
        w_i10 = w_s5.Length;
        if ("IN" == i_out_s)
        {
            // Encoding pads to at least 15 characters, then rotates left by the character sum
            // modulo the length; rotation keeps the sum unchanged, so decoding can recompute the
            // same amount from the decoded text.
            i_s = i_s.PadRight(15);  //切捨てでなく足りないとき空白を加える
            w_i14 = 0;
            for (w_i = 0; i_s.Length > w_i; w_i++) w_i14 += i_s[w_i];
            if (0 > w_i14) w_i14 = -w_i14;
            w_i14 %= i_s.Length;
            if (0 != w_i14) i_s = i_s.Substring(w_i14) + i_s.Substring(0, w_i14);
        }
        // The keystream depends only on the three condition strings and the position, so encoding
        // and decoding produce identical offsets; each string must be non-empty because its length
        // is a divisor.
        for (w_i = 0; i_s1_s.Length > w_i; w_i++) w_i5 += i_s1_s[w_i] * (w_i + 11 + w_i5) + 4;
        for (w_i = 0; i_s2_s.Length > w_i; w_i++) w_i6 += i_s2_s[w_i] * (2 * w_i + 6 + w_i6) + 3;
        for (w_i = 0; i_s3_s.Length > w_i; w_i++) w_i7 += i_s3_s[w_i] * (3 * w_i + w_i7);
        for (w_i = 0; i_s.Length > w_i; w_i++)
        {
            if (w_i5 < 0) w_i5 = -w_i5;
            if (w_i6 < 0) w_i6 = -w_i6;
            if (w_i7 < 0) w_i7 = -w_i7;
            w_i8 = w_i6 % i_s1_s.Length;
            w_i9 = w_i7 % i_s2_s.Length;
            w_i4 = w_i5 % i_s3_s.Length;
            w_i5 = i_s2_s[w_i9] * (w_i + w_i5 + 23) + w_i * 11 + w_i9 * 6;
            w_i6 = i_s3_s[w_i4] * (w_i + w_i6 + 29) + (w_i * 4 + w_i8 * 3);
            w_i7 = i_s1_s[w_i8] * (w_i + w_i7 + 14) + (w_i * 11 + w_i4);
            w_i14 = 4 * (w_i5 + 11) - 3 * (w_i6 + 6 - w_i7);
            if (0 > w_i14) w_i14 = -w_i14;
            w_i14 %= w_i10;
            w_i4 = w_s5.IndexOf(i_s.Length > w_i ? i_s[w_i] : ' ');
            if ("IN" == i_out_s)
            {
                // Example: alphabet index 3 with offset 94 gives 97, wrapped to 2; decoding 2
                // subtracts 94 for -92, wrapped back to 3.
                w_i14 = w_i4 + w_i14;
                if (!(w_i14 < w_i10)) w_i14 -= w_i10;
            }
            else if ("OUT" == i_out_s)
            {
                w_i14 = w_i4 - w_i14;
                if (0 > w_i14) w_i14 += w_i10;
            }
            w_out_s += w_s5[w_i14];
        }
        if ("OUT" == i_out_s)
        {
            // Undoes the left rotation with a right rotation by the same sum-derived amount, then
            // strips the padding; trailing spaces that were in the original text are removed too.
            w_i14 = 0;
            for (w_i = 0; w_out_s.Length > w_i; w_i++) w_i14 += w_out_s[w_i];
            if (0 > w_i14) w_i14 = -w_i14;
            if (0 != w_out_s.Length) w_i14 %= w_out_s.Length;
            if (0 != w_i14) w_out_s = w_out_s.Substring(w_out_s.Length - w_i14) + w_out_s.Substring(0, w_out_s.Length - w_i14);
            w_out_s = w_out_s.TrimEnd();  //後ろの空白除去
        }
        return w_out_s;
    }

    public static string pwddb(string i_s, string i_2_s, ic_z i_z, string i_out_s)
    {
        // Each tag uses a different order of ic_z fields and fixed text for the three condition
        // strings, so text must be decoded with the tag it was encoded with; "_PASSWORD" generates
        // a pwd16 value instead, and unknown tags return an empty string.
        if ("_PASSWORD_REAL" == i_2_s) return pwddb(i_s, i_z.system_s + "Oiwa", i_z.server_name_s + "YOshiro", i_z.setup_s + "RInka", i_out_s);
        else if ("_PASSWORD_TEST" == i_2_s) return pwddb(i_s, i_z.server_name_s + "JApan", i_z.setup_s + "HirotsugU", i_z.system_s + "MeREn", i_out_s);
        else if ("_PASSWORD_LINK" == i_2_s) return pwddb(i_s, i_z.setup_s + "KAmiya", i_z.system_s + "YukarI", i_z.server_name_s + "SOda", i_out_s);
        else if ("_PASSWORD" == i_2_s) return ic_password.pwd16("", i_s, i_z);
        else return "";
    } 

    // 16文字のパスワードを生成
    public static string pwd(string i_person_s, string i_setup_s, string i_s)
    {
        int[] w_person_ix = new int[16], w_s_ix = new int[16], w_setup_ix = new int[16], w_out_ix = new int[16];
        int w_i, w_j;
        int w_i1 = 4, w_i2 = 3, w_i3 = -1;
        char[] w_out_cx = new char[16];
        // The fixed text keeps each input non-empty, and each is cycled to fill 16 positions,
        // restarting at its first character when shorter.
        i_person_s += "yoshiro";
        i_s += "hirotsugu";
        i_setup_s += "rinka";
        for (w_i = w_j = 0; 16 > w_i; w_i++, w_j++)
        {
            if (!(i_s.Length > w_j)) w_j = 0;
            w_s_ix[w_i] = i_s[w_j] * (w_i + 23) * (w_j + 29);
            w_i1 += w_s_ix[w_i] * (w_j + 11);
        }
        for (w_i = w_j = 0; 16 > w_i; w_i++, w_j++)
        {
            if (!(i_person_s.Length > w_j)) w_j = 0;
            w_person_ix[w_i] = i_person_s[w_j] * (w_i + 11) * (w_j + 4);
            w_i2 += w_person_ix[w_i] * (w_j + 6);
        }
        for (w_i = w_j = 0; 16 > w_i; w_i++, w_j++)
        {
            if (!(i_setup_s.Length > w_j)) w_j = 0;
            w_setup_ix[w_i] += i_setup_s[w_j] * (w_i + 6) * (w_j + 3);
            w_i3 += w_setup_ix[w_j] - w_i - w_j;
        }
        for (w_i = 0; 16 > w_i; w_i++)
        {
            for (w_j = 0; 16 > w_j; w_j++)
            {
                // Each inner pass overwrites the slot, so the value kept is the one computed at
                // w_j = 15, using accumulators that all earlier passes have advanced.
                w_out_ix[w_i] = (int)(w_person_ix[w_j] * (w_i1 + w_i) / 8L - w_s_ix[w_j] * (w_i2 + w_j) / 24L + w_setup_ix[w_j] * (w_i3 + w_i + w_j) / 31L);
                w_i1 += w_s_ix[w_j] * (w_i + w_j + 1);
                w_i3 += w_setup_ix[w_j] * (-w_i + w_j + 2);
                w_i2 += w_person_ix[w_j] * (w_i - w_j + 3);
            }
        }
        for (w_i = 0; 16 > w_i; w_i++)
        {
            // Halving the low byte gives 0 to 127; for example -5 has low byte 251, giving 125
            // ('}'). Codes below 32 are raised by 32, and 127 copies the previous character, or
            // '~' at position 0.
            w_out_ix[w_i] = (w_out_ix[w_i] & 255) >> 1;
            if (32 > w_out_ix[w_i]) w_out_ix[w_i] += 32;
            if (127 == w_out_ix[w_i]) w_out_ix[w_i] = 0 < w_i ? w_out_ix[w_i - 1] : 126;
        }
        for (w_i = 0; 16 > w_i; w_i++) w_out_cx[w_i] = (char)w_out_ix[w_i];
        return new string(w_out_cx);
    }

    // 15文字のパスワードを生成 \はyに置き換える
    public static string pwd15(string i_work1_s, string i_work2_s, string i_s)
    {
        int[] w_work1_ix = new int[15], w_s_ix = new int[15], w_work2_ix = new int[15], w_out_ix = new int[15];
        int w_i, w_j;
        int w_i1 = 9, w_i2 = 15, w_i3 = 5, w_round_i = 0;
        char[] w_out_cx = new char[15];
        i_work1_s += "kuroiso";
        // The fixed suffix makes i_s at least 17 characters long, so the loop below always passes
        // slot 9 and starts a second round.
        i_s += "kitanohara1234567";
        i_work2_s += "meikou";
        for (w_i = w_j = 0; i_s.Length > w_j; w_i++, w_j++)
        {
            // Only slots 0 to 9 are filled, and slots 10 to 14 stay zero; the second round starts
            // again at slot 0 and multiplies by the slot's earlier value plus 2, while in the
            // first round slot 0 is multiplied by 0.
            if (9 < w_i)
            {
                w_i = 0;
                w_round_i = 1;
            }
            w_s_ix[w_i] = i_s[w_j] * (w_i + 1) * (w_j + 2) * (0 == w_round_i ? w_i : w_s_ix[w_i] + 2);
            w_i1 += w_s_ix[w_i] * (w_j + 3);
        }
        for (w_i = w_j = 0; 15 > w_i; w_i++, w_j++)
        {
            if (!(i_work1_s.Length > w_j)) w_j = 0;
            w_work1_ix[w_i] = i_work1_s[w_j] * (w_i + 4) * (w_j + 5);
            w_i2 += w_work1_ix[w_i] * (w_j + 6);
        }
        for (w_i = w_j = 0; 15 > w_i; w_i++, w_j++)
        {
            if (!(i_work2_s.Length > w_j)) w_j = 0;
            w_work2_ix[w_i] += i_work2_s[w_j] * (w_i + 7) * (w_j + 8);
            w_i3 += w_work2_ix[w_j] - w_i - w_j;
        }
        for (w_i = 0; 15 > w_i; w_i++)
        {
            for (w_j = 0; 15 > w_j; w_j++)
            {
                w_out_ix[w_i] = (int)(w_work1_ix[w_j] * (w_i1 + w_j) / 5L - w_s_ix[w_j] * (w_i2 + w_i) / 6L + w_work2_ix[w_j] * (w_i3 + w_i + w_j) / 7L);
                w_i1 += w_s_ix[w_j] * (-w_i - w_j + 3);
                w_i3 += w_work2_ix[w_j] * (w_i - w_j + 4);
                w_i2 += w_work1_ix[w_j] * (w_i + w_j + 5);
            }
        }
        for (w_i = 0; 15 > w_i; w_i++)
        {
            w_out_ix[w_i] = (w_out_ix[w_i] & 255) >> 1;
            if (32 > w_out_ix[w_i]) w_out_ix[w_i] += 32;
            if (127 == w_out_ix[w_i]) w_out_ix[w_i] = 0 < w_i ? w_out_ix[w_i - 1] : 126;
        }
        for (w_i = 0; 15 > w_i; w_i++)
        {
            w_out_cx[w_i] = (char)w_out_ix[w_i];
            // Backslashes are replaced by 'y', so the result never contains one.
            if ('\\' == w_out_cx[w_i]) w_out_cx[w_i] = 'y';
        }
        return new string(w_out_cx);
    }
}
