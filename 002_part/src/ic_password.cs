/*
 * Derives fixed-length printable strings from input text and key strings, most of them built from
 * ic_z settings. pwd64, pwd32 and pwd16 follow one pattern: with an empty first argument they
 * return the generated string, and otherwise they compare it with the argument and answer "OK" or
 * "NG". pwd32check chains them, keying pwd32 with pwd64's generated value. pwddb encodes or
 * decodes text reversibly under a key triple picked by a tag, while pwd and pwd15 produce one-way
 * digests. All members are static and share no state.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// ic_password  パスワード制御
/// </summary>
internal class ic_password
{
    public ic_password()
    {
    }

    public static string pwd64(string i_s , ic_z i_z )
    {
        // With an empty input this overload answers "NG" at once, so it only verifies; generating
        // the 64-character value needs the three-string overload with an empty first argument, as
        // pwd32check uses it.
        if ( string.Empty == i_s ) { return "NG"; }
        return (pwd64( i_s , i_z.setup_s , i_z.server_name_s ));
    }
    /// <summary>
    /// Empty i_s returns the 64-character string; non-empty i_s gives "NG" at the first mismatch
    /// and "OK" when the first 64 characters match. i_s must then hold at least 64 characters, and
    /// any beyond 64 are ignored.
    /// </summary>
    public static string pwd64(string i_s , string i_compa_s , string i_compu_s)
    {
        // The added literals keep both strings non-empty, so the modulo steps below never divide
        // by zero, even for empty keys.
        string compa_s = i_compa_s + "kiMIe" + i_compa_s + "sorawatA";
        string compu_s = i_compu_s + "hosHi" + i_compu_s + "renTAro";
		//
		Char work ;
		int    i    = 0;
        int    num1 = 8;
        int    num2 = 31;
        int    tempvalue1;
        int    tempvalue2;
        string out_s = string.Empty;
		//
        i = 0;
        // Each key folds into its seed with the running value fed back in; int arithmetic is
        // unchecked here, so large products wrap rather than throw.
        for ( ; compa_s.Length > i ; i++ )
        {
            num1 += compa_s[i]*(i+8+num1);
        }
        i = 0;
        for ( ; compu_s.Length > i ; i++ )
        {
            num2 += compu_s[i]*(i+24+num2);
        }
        //
        i = 0;
        for ( ; 64 > i ; i++ )
        {
            // A remainder of a negative number is negative in C#, so the seeds are negated before
            // they pick key characters.
            if ( 0 > num1 ) { num1 = 0 - num1 ; }
            if ( 0 > num2 ) { num2 = 0 - num2 ; }
            tempvalue1 = num2 % compa_s.Length;
            tempvalue2 = num1 % compu_s.Length;
            num2 = compa_s[tempvalue1]*(i+num2+11) + (i*8 + tempvalue1*24);
            num1 = compu_s[tempvalue2]*(i+num1+6) + i*8 + tempvalue2*31;
            // * binds tighter than &, so the mask applies to the whole product; 4064 keeps bits 5
            // to 11, and the shift leaves a code from 0 to 127.
            work = (Char) ( ( 4064 & (4*num1 + 11*i) * (3*num2 + 6*i) ) >> 5 );
            // Codes 0 to 32 move up by 48 into 48 to 80, e.g. 5 becomes '5', and 127 becomes a
            // space, so every output code lies in 32 to 126.
            if ( 33 > work )
            {
                work = (Char) ( work + 48);
            }
            if ( work == 127 ) { work = ' '; }
            //
            if ( string.Empty == i_s )
            {
                out_s = out_s + work;
            }
            else
            {
                if ( work != i_s[i] ) { return "NG"; }
            }
        }
        // Reaching here with non-empty i_s means all 64 positions matched.
        if ( string.Empty != i_s  && string.Empty == out_s ) { out_s = "OK"; }
        return out_s;
    }

    /// <summary>
    /// Returns the 32-character value keyed by i_s and the two system strings.
    /// </summary>
    public static string pwd32set(string i_s , ic_z i_z )
    {
        return( pwd32( string.Empty , i_s
                       , i_z.system_s + i_z.lang_system_s ) 
              );
    }
    /// <summary>
    /// Passes only when i_s starts with what pwd32set returns for pwd64's generated value of
    /// setup_s and server_name_s.
    /// </summary>
    public static bool pwd32check(string i_s , ic_z i_z )
    {
        if ( "OK" == pwd32
                       ( i_s
                       , pwd64( string.Empty , i_z.setup_s , i_z.server_name_s )
                       , i_z.system_s + i_z.lang_system_s ) )
        {
            return( true ); 
        }
        return( false ); 
    }
    /// <summary>
    /// Same generate-or-compare scheme as pwd64 over 32 characters, but the keys are used unpadded,
    /// so both must be non-empty because their lengths are divisors below.
    /// </summary>
    static string pwd32(string i_s , string i_compa_s , string i_compu_s)
    {
        string compa_s = i_compa_s;
        string compu_s = i_compu_s;
		//
		Char work ;
		int    i    = 0;
        int    num1 = 11;
        int    num2 = 6;
        int    tempvalue1 ;
        int    tempvalue2 ;
        string out_s = string.Empty;
		//
        for ( i = 0 ; compa_s.Length > i ; i++ )
        {
            num1 += compa_s[i] * (i+4);
        }
        for ( i = 0 ; compu_s.Length > i ; i++ )
        {
            num2 += compu_s[i] * (i+3);
        }
        //
        for ( i = 0 ; 32 > i ; i++ )
        {
            if ( 0 > num1 ) { num1 = 0 - num1 ; }
            if ( 0 > num2 ) { num2 = 0 - num2 ; }
            tempvalue1 = num2 % compa_s.Length;
            tempvalue2 = num1 % compu_s.Length;
            num2 = compa_s[tempvalue1] * ( i + num2*23 ) + tempvalue1;
            num1 = compu_s[tempvalue2] * ( i + num1*29 ) + tempvalue2;
            // The mask and shift again give 0 to 127, mapped to printable codes as in pwd64.
            work = (Char) ( ( 4064 & (57*num1 + 24*i) * (59*num2 + 31*i) ) >> 5 );
            if ( 33 > work )
            {
                work = (Char) ( work + 48);
            }
            if ( work == 127 ) { work = ' '; }
            //
            if ( string.Empty == i_s )
            {
                out_s = out_s + work;
            }
            else
            {
                if ( work != i_s[i] ) { return "NG"; }
            }
        }
        if ( string.Empty != i_s  && string.Empty == out_s ) { out_s = "OK"; }
        return out_s;
    }


    /// <summary>
    /// Keys the 16-character value by setup_s and the caller's second string, each with a literal
    /// appended so neither key is empty.
    /// </summary>
    public static string pwd16(string i_s , string i_2_s , ic_z i_z )
    {
        return( pwd16( i_s , i_z.setup_s + "MOriyAma" , i_2_s + "SorawatA" ) );
        //                        1234567890123456        1234567890123456
    }
    /// <summary>
    /// Generate-or-compare like pwd64 over 16 characters; pwddb calls it with an empty first
    /// argument for the "_PASSWORD" tag.
    /// </summary>
    public static string pwd16(string i_s , string i_compa_s , string i_compu_s)
    {
        Char work ;
        int    i    = 0;
        int    num1 = 11;
        int    num2 = 6;
        int    tempvalue1 ;
        int    tempvalue2 ;
        string out_s = string.Empty;

        for ( i = 0 ; i_compa_s.Length > i ; i++ )
        {
            num1 += i_compa_s[i]*(i+4+num1);
        }
        for ( i = 0 ; i_compu_s.Length > i ; i++ )
        {
            num2 += i_compu_s[i]*(i+3+num2);
        }
        for ( i = 0 ; 16 > i ; i++ )
        {
            if ( 0>num1 ) { num1=0-num1; }
            if ( 0>num2 ) { num2=0-num2; }
            tempvalue1 = num2 % i_compa_s.Length;
            tempvalue2 = num1 % i_compu_s.Length;
            num2 = i_compa_s[tempvalue1]*(i+num2+24) + (i*57 + tempvalue1*8);
            num1 = i_compu_s[tempvalue2]*(i+num1+31) + i*8 + tempvalue2*59;
            // 2032 keeps bits 4 to 10 of the difference, so after the shift the code is 0 to 127;
            // codes below 33 move up by 33, e.g. 0 becomes '!'.
            work = (Char)((2032 & (11*num1 - 6*num2)) >> 4);
            if ( 33 > work )
            {
                work = (Char)(work + 33);
            }
            if ( work == 127 ) { work = ' '; }
            if ( string.Empty == i_s )
            {
                out_s = out_s + work;
            }
            else
            {
                if ( work != i_s[i] ) { return "NG"; }
            }
        }
        if ( string.Empty != i_s && string.Empty == out_s ) { out_s = "OK"; }
        return (out_s);
    }

    /// <summary>
    /// Reversible transform over one alphabet: "IN" encodes and "OUT" decodes. The offset at each
    /// position depends only on the three keys and the index, so decoding a string of the same
    /// length with the same keys regenerates the same offsets and subtracts them.
    /// </summary>
    static string pwddb( string i_s , string i_s1_s
                               , string i_s2_s , string i_s3_s , string i_out_s )
    {
        int    i ;
        int    num = 0;
        int    num1 ;
        int    num2 ;
        int    num3 ;
        int    num4 ;
        int    num5 ;
        int    num6 ;
        string work_s ;
        string out_s = string.Empty;
        //					  1234567890123456
        num3 = 4;
        num4 = 3;
        num5 = 2;
        string work1_s = "1234567890";
        string work2_s = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string work3_s = "abcdefghijklmnopqrstuvwxyz";
        string work4_s = " !\"#$%&'()=~|{`}*+_?><,./;:]@[-^\\";
        work_s = work4_s + work3_s + work1_s + work2_s ;
        // Offsets are taken modulo the length of this combined alphabet, 95 characters.
        num6 = work_s.Length ;
        if ( "IN" == i_out_s )
        {
            // Pads to 15 and rotates left by the code sum modulo the length; rotation keeps the
            // sum, which is how OUT finds the same amount. Example: "AB" padded sums to
            // 65+66+13*32 = 547, and 547 % 15 = 7.
            i_s = i_s.PadRight( 15 );
            num = 0;
            for ( i = 0 ; i_s.Length > i ; i++ )
            {
                num += i_s[i];
            }
            if ( 0 > num ) { num = 0 - num; }
            num %= i_s.Length ;
            if ( 0 != num ) { i_s = i_s.Substring( num ) + i_s.Substring( 0 , num ); }
        }
        for ( i = 0 ; i_s1_s.Length > i ; i++ )
        {
            num3 += i_s1_s[i]*(i+11+num3)+4;
        }
        for ( i = 0 ; i_s2_s.Length > i ; i++ )
        {
            num4 += i_s2_s[i]*(2*i+6+num4)+3;
        }
        for ( i = 0 ; i_s3_s.Length > i ; i++ )
        {
            num5 += i_s3_s[i]*(3*i+num5);
        }
        for ( i = 0 ; i_s.Length > i ; i++ )
        {
            if ( 0 > num3 ) { num3 = 0 - num3 ; }
            if ( 0 > num4 ) { num4 = 0 - num4 ; }
            if ( 0 > num5 ) { num5 = 0 - num5 ; }
            num1 = num4 % i_s1_s.Length ;
            num2 = num5 % i_s2_s.Length ;
            num6 = num3 % i_s3_s.Length ;
            // The three running values feed one another, so each offset depends on all three keys
            // and on the position.
            num3 = i_s2_s[num2] * ( i+num3+23 ) + i*11 + num2*6 ;
            num4 = i_s3_s[num6]*(i+num4+29) + (i*4 + num1*3);
            num5 = i_s1_s[num1]*(i+num5+14) + i*11 + num6;

            num = 4*(num3+11) - 3*( num4 +6 - num5 ) ;
            if ( 0 > num )
            {
                num = 0-num;
            }
            num %= work_s.Length;
            num1 = work_s.IndexOf( ( i_s.Length > i ? i_s[i] : ' ' ) );
            // Example: offset 90 and plain index 10 give 100-95 = 5 on IN; on OUT, 5-90 = -85,
            // plus 95, restores 10.
            if ( "IN" == i_out_s )
            {
                num += num1 ;
                if ( num >= work_s.Length ) { num -= work_s.Length; }
            }
            else if ( "OUT" == i_out_s )
            {
                num = num1 - num;
                if ( 0 > num ) { num += work_s.Length ; }
            }
            out_s = out_s + work_s[num] ;
        }
        // The decoded text has the same code sum as the rotated padded text, so the same amount (7
        // for "AB") now rotates right and undoes IN.
        if ( "OUT" == i_out_s )
        {
            num = 0;
            for ( i = 0 ; out_s.Length > i ; i++ )
            {
                num += out_s[i];
            }
            if ( 0 > num ) { num = 0 - num; }
            if ( out_s.Length != 0 ) { num %= out_s.Length ; }
            if ( 0 != num ) { out_s = out_s.Substring( out_s.Length - num ) + out_s.Substring( 0 , out_s.Length - num ); }
            // An empty char array makes TrimEnd strip trailing white space, removing the padding
            // and any trailing white space the original text had.
            out_s = out_s.TrimEnd( new char[0]);
        }
        return ( out_s );
    }


    /// <summary>
    /// Each tag picks its own key triple from ic_z strings, so text encoded under one tag decodes
    /// only under that tag and the same settings. "_PASSWORD" returns a one-way pwd16 value and
    /// ignores i_out_s, and unknown tags give an empty string.
    /// </summary>
    public static string pwddb( string i_s , string i_2_s , ic_z i_z , string i_out_s )
    //  i_out_s "IN" or "OUT"
    {
                        //  1234567890123456        1234567890123456        1234567890123456
        if ( "_PASSWORD_REAL" == i_2_s ) { return( pwddb( i_s , i_z.system_s + "Kubo" , i_z.server_name_s + "REntaro" , i_z.setup_s + "HOshi" , i_out_s ) ); }
        if ( "_PASSWORD_TEST" == i_2_s ) { return( pwddb( i_s , i_z.server_name_s + "JApan" , i_z.setup_s + "SorawatA" , i_z.system_s + "KiMIe" , i_out_s ) ); }
        if ( "_PASSWORD_LINK" == i_2_s ) { return( pwddb( i_s , i_z.setup_s + "NAgano" , i_z.system_s + "KeikO" , i_z.server_name_s + "HAma" , i_out_s ) ); }
        if ( "_PASSWORD" == i_2_s )
        {
            return( pwd16( string.Empty , i_s , i_z ) );
        }
        return( string.Empty );
    }

    /// <summary>
    /// One-way 16-character digest of three strings; the appended literals keep every input
    /// non-empty, so the cycling loops always have a character to read.
    /// </summary>
    public static string pwd(string i_person_s , string i_setup_s , string i_s )
    {
        int i;
        int [] hash1_ix ;
        int [] hash2_ix ;
        int [] hash3_ix ;
        int [] hash4_ix ;
        int tempvalue1 = 4 ;
        int tempvalue2 = 3 ;
        int tempvalue3 = -1 ;
        hash1_ix = new int[16];
        hash2_ix = new int[16];
        hash3_ix = new int[16];
        hash4_ix = new int[16];
        char [] out_cx = new char[16];
        i_person_s += "rentaro" ;
        i_s += "sorawata" ;
        i_setup_s += "hoshi" ;
        //
        int j = 0;
        i = j;
        // Fills 16 slots by cycling through the text, going back to its first character when it
        // runs out.
        while ( 16 > i )
        {
            if ( i_s.Length <= j ) { j = 0 ; }
            hash2_ix[i] = i_s[j] * ( i + 23 ) * ( j + 29 );
            tempvalue1 += hash2_ix[i] * ( j + 11 );
            i++;
            j++;
        }
        i = j = 0;
        while ( 16 > i )
        {
            if ( i_person_s.Length <= j ) { j = 0 ; }
            hash1_ix[i] = i_person_s[j] * ( i + 11 ) * ( j + 4 );
            tempvalue2 += hash1_ix[i] * ( j + 6 );
            i++;
            j++;
        }
        i = j = 0;
        while ( 16 > i )
        {
            if ( i_setup_s.Length <= j ) { j = 0 ; }
            // hash3_ix starts at zero, so += simply stores the product.
            hash3_ix[i] += i_setup_s[j] * ( i + 6 ) * ( j + 3 );
            tempvalue3 += hash3_ix[j] - i - j ;
            i++;
            j++;
        }
        for( i = 0 ; 16 > i ; i++ )
        {
            for( j = 0 ; 16 > j ; j++ )
            {
                // Each inner pass overwrites hash4_ix[i], so it keeps only the j = 15 term, while
                // the three accumulators carry all earlier passes into it. The products are
                // computed in int and may wrap before the long division; the cast back to int
                // truncates.
                hash4_ix[i] = (int)( hash1_ix[j] * ( tempvalue1 + i ) / 8L
                             - hash2_ix[j] * ( tempvalue2 + j ) / 24L
                             + hash3_ix[j] * ( tempvalue3 + i + j ) / 31L );
                tempvalue1 += hash2_ix[j] * ( i + j + 1 );
                tempvalue3 += hash3_ix[j] * ( -i + j + 2 );
                tempvalue2 += hash1_ix[j] * ( i - j + 3 );
            }
        }
        for( i = 0 ; 16 > i ; i++ )
        {
            // Halving the low byte gives 0 to 127, and codes below 32 move up by 32. 127 copies
            // the previous, already mapped code, or 126 for the first, so every output code lies
            // in 32 to 126.
            hash4_ix[i] = ( hash4_ix[i] & 255 ) >> 1 ;
            if ( 32 > hash4_ix[i] )
            {
                hash4_ix[i] += 32 ;
            }
            if ( hash4_ix[i] == 127 )
            {
                hash4_ix[i] = ( 0 < i )
                            ? hash4_ix[i-1] 
                            : 126 ;
            }
        }
        for( i = 0 ; 16 > i ; i++ )
        {
            out_cx[i] = (char)hash4_ix[i];
        }
        return ( new string( out_cx ) );
    }
    /// <summary>
    /// Same scheme as pwd with 15 slots and other keys and weights; backslashes in the result are
    /// replaced.
    /// </summary>
    public static string pwd15(string i_work1_s , string i_work2_s , string i_s )
    {
        int i;
        int [] hash1_ix ;
        int [] hash2_ix ;
        int [] hash3_ix ;
        int [] hash4_ix ;
        int tempvalue1 = 9 ;
        int tempvalue2 = 15 ;
        int tempvalue3 = 5 ;
        int cnt ;
        hash1_ix = new int[15];
        hash2_ix = new int[15];
        hash3_ix = new int[15];
        hash4_ix = new int[15];
        char [] out_cx = new char[15];
        i_work1_s += "aozora" ;
        i_s += "yukinomori1234567" ;
        i_work2_s += "hoshizora" ;
        //
        int j = 0
            , k = 0
            , work = 0
            ;
        i = j;
        k = work = cnt = 0;
        // Walks all of i_s but wraps k after slot 9, so only slots 0 to 9 take text and slots 10
        // to 14 stay zero. On the first lap the multiplier is k, which makes slot 0 zero; from the
        // second lap on, each slot multiplies by its previous value plus 2.
        while ( i_s.Length > j )
        {
            if ( 9 < k ) { k = 0 ; cnt = 1; }
            hash2_ix[k] = i_s[j]
                        * ( k + 1 )
                        * ( j + 2 )
                        * ( cnt != 0 ? hash2_ix[k] + 2 : k );
            tempvalue1 += hash2_ix[k] * ( j + 3 );
            k++;
            j++;
        }
        k = j = 0;
        while ( 15 > k )
        {
            if ( i_work1_s.Length <= j ) { j = 0 ; }
            hash1_ix[k] = i_work1_s[j] * ( k + 4 ) * ( j + 5 );
            tempvalue2 += hash1_ix[k] * ( j + 6 );
            k++;
            j++;
        }
        k = j = 0;
        while ( 15 > k )
        {
            if ( i_work2_s.Length <= j ) { j = 0 ; }
            hash3_ix[k] += i_work2_s[j] * ( k + 7 ) * ( j + 8 );
            tempvalue3 += hash3_ix[j] - k - j ;
            k++;
            j++;
        }
        for( k = 0 ; 15 > k ; k++ )
        {
            for( j = 0 ; 15 > j ; j++ )
            {
                hash4_ix[k] = (int)( hash1_ix[j] * ( tempvalue1 + j ) / 5L
                             - hash2_ix[j] * ( tempvalue2 + k ) / 6L
                             + hash3_ix[j] * ( tempvalue3 + k + j ) / 7L );
                tempvalue1 += hash2_ix[j] * ( -k - j + 3 );
                tempvalue3 += hash3_ix[j] * ( k - j + 4 );
                tempvalue2 += hash1_ix[j] * ( k + j + 5 );
            }
        }
        for( k = 0 ; 15 > k ; k++ )
        {
            hash4_ix[k] = ( hash4_ix[k] & 255 ) >> 1 ;
            if ( 32 > hash4_ix[k] )
            {
                hash4_ix[k] += 32 ;
            }
            if ( hash4_ix[k] == 127 )
            {
                hash4_ix[k] = ( 0 < k )
                            ? hash4_ix[k-1] 
                            : 126 ;
            }
        }
        for( k = 0 ; 15 > k ; k++ )
        {
            out_cx[k] = (char)hash4_ix[k];
            // A backslash becomes 'y', so the output never holds one.
            if ( out_cx[k] == '\\' ) { out_cx[k] = 'y' ; }
        }
        return ( new string( out_cx ) );
    }
}
