/// <summary>
/// Derives a 15-character printable string from three input strings, each first extended by a fixed
/// suffix so none is empty. The characters are weighted by position into three 15-entry tables
/// while running sums accumulate. Every table entry and sum is then mixed into 15 values, which are
/// mapped onto ASCII 32–126. ic_version holds two version numbers and a check that always returns
/// true.
/// </summary>
internal class ic_password {
	public static string pwd15( string i_work1_s, string i_work2_s, string i_s ) {
		int[] d, e, f, g;
		int		h, i;
		int	j	= 9;
		int	k	= 15;
		int	l	= 5;
		int	m	= 0;
		d	= new int[15];
		e	= new int[15];
		f	= new int[15];
		g	= new int[15];
		char[]	n	= new char[15];
		i_work1_s	+= "fernhill";
		i_s			+= "oakmont1234567";
		i_work2_s	+= "birchwood";

		for( i	= h	= m	= 0; i_s.Length > i; h++, i++ ) {
			// After ten characters h wraps to 0 and m becomes 1, so later characters build on the
			// existing e entry instead of multiplying by h.
			if( 9 < h )	{ h = 0; m = 1; }
			e[h]		= i_s[i] * (h+1) * (i+2) * ( 0 == m ? h : e[h] + 2 );
			j	+= e[h] * (i+3);
		}
		for( h = i = 0; 15 > h; h++, i++ ) {
			if( i_work1_s.Length <= i )	i = 0;
			d[h]	= i_work1_s[i] * (h+4)*(i+5) ;
			k	+= d[h] * (i+6);
		}
		for( h = i = 0; 15 > h; h++, i++ ) {
			if( i_work2_s.Length <= i )	i = 0;
			f[h]	+= i_work2_s[i] * (h+7) * (i+8);
			l	+= f[i] - h - i;
		}
		for( h = 0; 15 > h; h++ ) {
			for( i = 0; 15 > i; i++ ) {
				g[h]	= (int)(d[i] * (j+i)/5L -e[i] * (k+h)/6L + f[i] * (l+h+i)/7L );
				j		+= e[i] * (-h - i + 3);
				l		+= f[i] * (h - i + 4);
				k		+= d[i] * (h + i + 5);
			}
		}
		for( h = 0; 15 > h; h++ ) {
			// Example: g=300 gives 300&0xff=44, halved to 22, raised to 54 ('6').
			g[h] = ( g[h] & 0xff ) >> 1 ;
			if( 32 > g[h] )	g[h] += 32;
			if( 127 == g[h] )	g[h] = 0 < h ? g[h-1] : 126;
		}
		for( h = 0; 15 > h; h++ ) {
			n[h] = (char)g[h];
			if( '\\' == n[h] )	n[h] = 'y';	// セキュリティコードに¥を使わない
		}
		return new string( n );
	}
}

public static class ic_version {
	public static readonly int	version1	= 6;
	public static readonly int	version2	= 0;
	public static bool version( string i_s, string[] i_arg_sx ) {
		return true;
   }
}
