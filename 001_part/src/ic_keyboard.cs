/*
 * Edits one field's text, held as a char list key_a, with a cursor kept both as an index (unicode)
 * and as a running sum of z.form_length values (form). keyboard binds a field and loads its text
 * through set_key. key_press and auto take typed characters, key_down handles navigation, deletion
 * and leaving the field, and caret draws the cursor. Edits are made on the copy w_a, checked by
 * check_key and check_length, and copied back to key_a only when they pass, so a refused key
 * leaves key_a unchanged. On leaving, fin_check normalizes w_a in place and keyboard_ok writes it
 * to data_o.data_s; keyboard must run first, since it sets data_o and type_s.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

public class ic_keyboard
{
 private ic_z z;
 /// <summary>
 /// When true and a character is under the cursor (form_old not 0), key_press inserts instead of
 /// overwriting; the Insert key toggles it, and caret draws a dark gray box while it is on.
 /// </summary>
 private bool sw_insert_b = false;

 private int line = 0;
 private int column = 0;
 /// <summary>
 /// form is the cursor's offset as a sum of z.form_length values, while unicode is its index into
 /// key_a; a surrogate pair takes two indexes, so the two can differ.
 /// </summary>
 private int form = 0;
 /// <summary>
 /// Running z.form_length total of the whole text, adjusted on each edit.
 /// </summary>
 private int form_length = 0;
 private int unicode = 0;

 /// <summary>
 /// -1 means no shift selection; otherwise this is the index where the selection started, and
 /// key_copy_form is the matching form offset used to place the highlight.
 /// </summary>
 private int key_copy_start = -1;
 private int key_copy_form = 0;
 /// <summary>
 /// key_a is the committed text; w_a is the working copy that edits are made on before they are
 /// accepted.
 /// </summary>
 private ArrayList key_a = new ArrayList();
 private ArrayList w_a = new ArrayList();
 private ic_data data_o;
 private char[] today_c8 = new char[8];
 /// <summary>
 /// Set by caret(int) to the width of the character under the cursor, or 0 past the end; Right,
 /// Delete and insert mode read the value left by the most recent caret draw.
 /// </summary>
 private int form_old;
 /// <summary>
 /// While sw_surrogate is 1, surrogate_c holds the first half of a pair and key_press waits for the
 /// second half.
 /// </summary>
 private char surrogate_c = ' ';
 public int sw_surrogate = 0;
 private String type_s;
 private Decimal d;
 private double dd;
 private String s;
 /// <summary>
 /// Repaints the whole field from key_a, which also wipes any selection highlight drawn by
 /// key_copy.
 /// </summary>
 private void display()
 {
  z.program_o.paint_list_o.add(z.set_display(data_o.type2_c, z.to_string(key_a)), line, column, (int)data_o.length0, data_o.font_s, data_o.font_o, data_o.brush_o, z);
 }
 public ic_keyboard(ic_z i_z)
 {
  z = i_z;
  w_a = new ArrayList(key_a);
 }
 /// <summary>
 /// Feeds i_s through key_press as if typed, replacing control characters with '?'. With i_sw 1 the
 /// field is emptied before and committed with keyboard_ok after. The loop stops at the first
 /// result other than 2, so a refused character or a full field drops the rest of the string.
 /// </summary>
 public void auto(int i_sw, String i_s)
 {
  char c;
  if (1 == i_sw)
  {
   w_a.Clear();
   key_a = new ArrayList(w_a);
   unicode = form = form_length = form_old = 0;
  }
  foreach (char ci in i_s)
  {
   c = ci < ' ' ? '?' : ci;
   if (2 != key_press(c))
   {
    break;
   }
  }
  w_a = new ArrayList(key_a);
  if (1 == i_sw)
  {
   keyboard_ok();
   unicode = form = form_length = form_old = 0;
  }
  display();
 }

 /// <summary>
 /// After a deletion shifts characters to new positions, each one is rechecked against the type
 /// letter of its new position, and check_key may uppercase it in place. A one-letter type_s gives
 /// every position the same letter, so nothing needs rechecking.
 /// </summary>
 private bool check_change_type_all()
 {
  char c;
  if (1 < type_s.Length)
  {
   for (int i = 0; i < w_a.Count; i++)
   {
    c = (char)w_a[i];
    if (0 != check_key(ref c, type(i), i, data_o))
    {
     return false;
    }
    w_a[i] = c;
   }
  }
  return true;
 }

 /// <summary>
 /// Returns false if w_a does not fit the field. For '-' and '+' types the text is parsed as a
 /// decimal and the digits on each side of the point are checked: with length1 5 and length2 2,
 /// "123.45" passes, "1.234" fails on decimals, and "1234" fails because 4 integer digits exceed 5
 /// - 2 = 3.
 /// </summary>
 private bool check_length()
 {
  s = z.to_string(w_a);
  if (z.form_length(s) > data_o.length0)
  {
   return false;
  }
  if (z.equal(type_s, "-", "+"))
  {
   if ("" == s)
   {
    return true;
   }
   // Partial input such as "-" or "12." is padded to "-0" or "12.0" so it parses while still being
   // typed.
   if (s.EndsWith(".") || s.EndsWith("-"))
   {
    s += "0";
   }
   try
   {
    d = Convert.ToDecimal(s);
   }
   catch (Exception)
   {
    return false;
   }
   s = d.ToString();
   int i = s.IndexOf('.');
   if (0 != data_o.length2)
   {
    if (-1 != i)
    {
     if (data_o.length2 < s.Length - i - 1)
     {
      return false;
     }
    }
   }
   int j;
   if (-1 == i)
   {
    j = s.Length;
   }
   else
   {
    j = i;
   }
   // A leading minus sign is not counted as an integer digit.
   if (s.StartsWith("-"))
   {
    j--;
   }
   if (j > data_o.length1 - data_o.length2)
   {
    return false;
   }
   return true;
  }
  // Other types compare the character count with length1.
  if (s.Length > data_o.length1)
  {
   return false;
  }
  return true;
 }

 /// <summary>
 /// Positions past the end of type_s reuse its last letter, so with type_s "AN9" position 5 gets
 /// '9'.
 /// </summary>
 private char type(int i_i)
 {
  return i_i < type_s.Length ? type_s[i_i] : type_s[type_s.Length - 1];
 }

 /// <summary>
 /// Returns -1 when the character is refused (with a beep), 2 when it is accepted with room for
 /// more, 1 when the field is full but stays open, and 0 when it is full and committed. Cursor
 /// changes are worked out in unicode_work and form_work and stored only at the end.
 /// </summary>
 public int key_press(char i_c)
 {
  int i_kind_code = z.kind_code(i_c);
  int sw_insert_next = 2;
  int unicode_work = unicode;
  int form_work = form;
  if (0 == sw_surrogate)
  {
   // The first half of a surrogate pair is only stored; it is checked and placed together with the
   // second half on the next call.
   if (z.SURROGATE == i_kind_code)
   {
    surrogate_c = i_c;
    sw_surrogate = 1;
    return sw_insert_next;
   }
  }
  else if (1 == sw_surrogate && !(z.SURROGATE == i_kind_code))
  {
   goto L1;
  }
  if (-1 != key_copy_start)
  {
   display();
   key_copy_start = -1;
  }
  if (0 != check_key(ref i_c, type(unicode_work), unicode_work, data_o))
  {
   goto L1;
  }
  w_a = new ArrayList(key_a);

  // Insert mode: i_c goes in at the cursor, then the stored first half is inserted at the same
  // index so the pair lands in order. This branch skips the field-full handling below.
  if (sw_insert_b && 0 != form_old)
  {
   w_a.Insert(unicode_work, i_c);
   if (1 == sw_surrogate)
   {
    w_a.Insert(unicode_work, surrogate_c);
   }
   if (!check_length())
   {
    goto L1;
   }
   form_work += z.form_length(i_c);
   unicode_work++;
   if (1 == sw_surrogate)
   {
    unicode_work++;
   }
  }
  else
  {
   // A combining character needs something before it, so it is refused at position 0.
   if (z.UNION == i_kind_code)
   {
    if (0 == unicode_work)
    {
     goto L1;
    }
    if (unicode_work >= w_a.Count)
    {
     w_a.Add(i_c);
    }
    else
    {
     w_a.Insert(unicode_work, i_c);
     // Inserting pushed the count over length0, so characters after the new mark are trimmed.
     if (w_a.Count > data_o.length0)
     {
      int i = unicode_work + 1;
      if (z.SURROGATE == z.kind_code((char)w_a[i]))
      {
       w_a.RemoveAt(i++);
      }
      if (i < w_a.Count)
      {
       w_a.RemoveAt(i++);
      }
      for (; i < w_a.Count; i++)
      {
       if (z.UNION == z.kind_code((char)w_a[i]))
       {
        w_a.RemoveAt(i);
       }
       else
       {
        break;
       }
      }
     }
    }
    // Walks back from the cursor to the first non-combining character to collect the cluster; a
    // base of SURROGATE kind is refused.
    String wk_str = "";
    int i_work = unicode_work;
    for (; -1 < i_work; i_work--)
    {
     wk_str = ((char)w_a[i_work]) + wk_str;
     if (!(z.UNION == z.kind_code((char)w_a[i_work])))
     {
      break;
     }
    }
    if (z.SURROGATE == z.kind_code((char)w_a[i_work]))
    {
     goto L1;
    }
    // A combining character is accepted only when the whole cluster measures the same width as its
    // base character alone, meaning it merged into one glyph. If it widens the text, the key is
    // refused.
    if (TextRenderer.MeasureText(wk_str, data_o.font_o, new Size(1, 1), TextFormatFlags.NoPrefix).Width != TextRenderer.MeasureText(wk_str.Substring(0, 1), data_o.font_o, new Size(1, 1), TextFormatFlags.NoPrefix).Width)
    {
     goto L1;
    }
   }
   else if (unicode_work >= w_a.Count)
   {
    if (1 == sw_surrogate)
    {
     w_a.Add(surrogate_c);
    }
    w_a.Add(i_c);
   }
   else
   {
    // Overwrite in the middle: u_o is the kind of the replaced character and u_next the kind of
    // the one after it (-1 at the end), with combining and KANA kinds counted as HALF. Combining
    // marks after the replaced character are removed first, so they do not attach to the new one.
    int u_wk = unicode;
    int u_o = z.kind_code((char)w_a[u_wk]);
    if (z.equal(u_o, z.UNION, z.KANA))
    {
     u_o = z.HALF;
    }
    int u_next = -1;
    while (true)
    {
     if (u_wk + 1 < w_a.Count)
     {
      u_next = z.kind_code((char)w_a[u_wk + 1]);
      if (z.UNION == u_next)
      {
       w_a.RemoveAt(u_wk + 1);
      }
      else
      {
       break;
      }
     }
     else
     {
      u_next = -1;
      break;
     }
    }
    if (z.KANA == u_next)
    {
     u_next = z.HALF;
    }
    // For a surrogate pair the first half takes the cursor slot here, and the final else branch
    // places the second half after it.
    w_a[u_wk++] = (z.SURROGATE == i_kind_code) ? surrogate_c : i_c;

    // HALF over FULL inserts a space after the new character unless at the end; HALF over another
    // kind turns the leftover slot into a space.
    if (z.HALF == i_kind_code)
    {
     if (z.HALF == u_o)
     {
      goto L2;
     }
     if (z.FULL == u_o)
     {
      if (-1 == u_next)
      {
       goto L2;
      }
      w_a.Insert(u_wk++, ' ');
      goto L2;
     }
     else
     {
      w_a[u_wk] = ' ';
      goto L3;
     }
    }
    else if (z.FULL == i_kind_code)
    {
     // FULL over HALF: at the end nothing more is done, and a following HALF is removed; otherwise
     // the following character becomes a space, and the slot after it is removed unless that
     // character was FULL.
     if (z.HALF == u_o)
     {
      if (-1 == u_next)
      {
       goto L2;
      }
      if (z.HALF == u_next)
      {
       w_a.RemoveAt(u_wk);
       goto L2;
      }
      else
      {
       w_a[u_wk++] = ' ';
       if (z.FULL == u_next)
       {
        goto L2;
       }
       w_a.RemoveAt(u_wk);
       goto L3;
      }
     }
     else if (z.FULL == u_o)
     {
      goto L2;
     }
     else
     {
      w_a.RemoveAt(u_wk);
      goto L3;
     }
    }
    else
    {
     // Second half of a pair: placed after the first half, with a space inserted or written where
     // the old and next kinds need it; over another pair it replaces that pair's second half.
     if (z.HALF == u_o)
     {
      if (-1 == u_next)
      {
       w_a.Add(i_c);
       goto L2;
      }
      else
      {
       w_a[u_wk++] = i_c;
       if (z.HALF == u_next)
       {
        goto L2;
       }
       else if (z.FULL == u_next)
       {
        if (u_wk == w_a.Count)
        {
         goto L2;
        }
        w_a.Insert(u_wk++, ' ');
        goto L2;
       }
       else
       {
        w_a[u_wk] = ' ';
        goto L3;
       }
      }
     }
     else if (z.FULL == u_o)
     {
      if (-1 == u_next)
      {
       w_a.Add(i_c);
      }
      else
      {
       w_a.Insert(u_wk++, i_c);
      }
     }
     else
     {
      w_a[u_wk] = i_c;
      goto L3;
     }
    }

    // Drops combining marks left just after the written character.
    L2:
    while (u_wk < w_a.Count)
    {
     if (z.UNION == z.kind_code((char)w_a[u_wk]))
     {
      w_a.RemoveAt(u_wk);
     }
     else
     {
      break;
     }
    }
   }

   // Only w_a changed, so a failed length check leaves key_a as it was.
   L3:
   if (!check_length())
   {
    goto L1;
   }

   // The cursor moves past the character if it still ends before length0: with length0 10 and
   // form_work 8, a width-1 character moves on, while a width-2 one fills the field. A full field
   // must pass fin_check. Because && binds tighter than ||, the JUDGE kind alone keeps the field
   // open and returns 1; otherwise the text is committed and 0 returned.
   if (form_work + z.form_length(i_c) < data_o.length0)
   {
    unicode_work += sw_surrogate + 1;
    form_work += z.form_length(i_c);
    sw_insert_next = 2;
   }
   else
   {
    if (!fin_check(w_a))
    {
     goto L1;
    }
    if ('/' == ((ic_data)z.program_o.now_a[z.program_o.now_cnt]).mark2_c && "DATA" == z.program_o.now_kind_s || "JUDGE" == z.program_o.now_kind_s)
    {
     sw_insert_next = 1;
    }
    else
    {
     keyboard_ok();
     sw_insert_next = 0;
    }
   }
  }

  // Replacing a width-2 character (form_old 2) with a width-1 one lowers form_length by 1.
  form_length += z.form_length(i_c) - form_old;
  key_a = new ArrayList(w_a);
  form = form_work;
  unicode = unicode_work;
  display();
  sw_surrogate = 0;
  return sw_insert_next;

  // Refusal: beep, drop any stored surrogate half, and leave key_a and the cursor unchanged.
  L1:
  z.beep();
  sw_surrogate = 0;
  return -1;
 }

 public int check_key(ref char o_c, char i_type_c, int i_i, ic_data i_data_o)
 {
  if ('X' == i_data_o.type2_c && z.equal(o_c, '{', '}'))
  {
   goto L1;
  }
  else if ('I' == i_data_o.type2_c && z.equal(o_c, 'I', 'O', 'i', 'o'))
  {
   goto L1;
  }
  else if ('!' == i_type_c)
  {
  }
  else 
  {
   if (1 == z.kind_code(o_c))
   {
    if ('J' == i_type_c)
    {
     goto L1;
    }
   }
   else
   {
    if (3 == z.kind_code(o_c))
    {
     if ('K' != i_data_o.type2_c)
     {
      goto L1;
     }
     goto L0;
    }
    else
    {
     if ('J' == i_type_c)
     {
      goto L0;
     }
     if ("EN" != z.lang_s)
     {
      if (z.find_char(i_type_c, "*/"))
      {
       goto L0;
      }
      if (2 == z.kind_code(o_c) && z.find_char(i_type_c, "N:"))
      {
       goto L0;
      }
     }
     goto L1;
    }
   }
   // ':' refuses the listed characters; for digits, 'M' and 'N' refuse one at position 0, and 'Z'
   // refuses every digit.
   if (':' == i_type_c)
   {
    if (z.find_char(o_c, " \\/:*?\"<>|'"))
    {
     goto L1;
    }
   }
   else if (Char.IsDigit(o_c))
   {
    if (0 == i_i && z.find_char(i_type_c, "MN"))
    {
     goto L1;
    }
    if ('Z' == i_type_c)
    {
     goto L1;
    }
   }
   else
   {
    // Non-digits are refused under '9', 'D' and 'T'. '.' is accepted under '+' and '-' only when
    // length2 is not 0. '-' is accepted under '-' only at position 0 and is refused under '+'. 'F'
    // also takes '.', '-', '+' and 'e'/'E'. Any other non-digit is refused under '+', '-' and 'F'.
    if (z.find_char(i_type_c, "9DT"))
    {
     goto L1;
    }
    if ('.' == o_c)
    {
     if (z.find_char(i_type_c, "+-"))
     {
      if (0 == i_data_o.length2)
      {
       goto L1;
      }
      else
      {
       goto L0;
      }
     }
     else if ('F' == i_type_c)
     {
      goto L0;
     }
    }
    if ('-' == o_c)
    {
     if ('-' == i_type_c)
     {
      if (0 == i_i)
      {
       goto L0;
      }
      else
      {
       goto L1;
      }
     }
     else if ('+' == i_type_c)
     {
      goto L1;
     }
     else if ('F' == i_type_c)
     {
      goto L0;
     }
    }
    if ('E' == Char.ToUpper(o_c) || '+' == o_c)
    {
     if ('F' == i_type_c)
     {
      goto L0;
     }
    }
    if (z.find_char(i_type_c, "+-F"))
    {
     goto L1;
    }
    // Lowercase letters keep their case where type2_c is 'L'; otherwise letters are accepted only
    // for the listed type letters and are uppercased.
    if (Char.IsLetter(o_c))
    {
     if (Char.IsLower(o_c))
     {
      if (z.find_char(i_type_c, "!") || 'L' == i_data_o.type2_c)
      {
       goto L0;
      }
     }
     if (z.find_char(i_type_c, " ABCHIMNSUVZ/*#"))
     {
      o_c = Char.ToUpper(o_c);
      goto L0;
     }
     else
     {
      goto L1;
     }
    }
    // For other symbols: 'A' and 'Z' refuse them; ' ', 'S' and 'U' refuse "]`~{}"; 'M' and 'N'
    // take only '_' after position 0; 'C' takes only '-'; 'B' takes only "-. $/+%"; 'I' refuses
    // the same set as ':'; 'U' and 'V' refuse a space.
    if (z.find_char(i_type_c, "AZ"))
    {
     goto L1;
    }
    if (z.find_char(i_type_c, " SU"))
    {
     if (z.find_char(o_c, "]`~{}"))
     {
      goto L1;
     }
    }

    if (z.find_char(i_type_c, "MN"))
    {
     if ('_' == o_c && 0 != i_i)
     {
      goto L0;
     }
     else
     {
      goto L1;
     }
    }
    else if ('C' == i_type_c)
    {
     if ('-' == o_c)
     {
      goto L0;
     }
     else
     {
      goto L1;
     }
    }
    else if ('B' == i_type_c)
    {
     if (z.find_char(o_c, "-. $/+%"))
     {
      goto L0;
     }
     else
     {
      goto L1;
     }
    }
    else if ('I' == i_type_c)
    {
     if (z.find_char(o_c, " \\/:*?\"<>|'"))
     {
      goto L1;
     }
    }
    if (' ' == o_c)
    {
     if (z.find_char(i_type_c, "UV"))
     {
      goto L1;
     }
    }
   }
  }
  L0:
  return 0;
  L1:
  return 1;
 }

 /// <summary>
 /// Returns 1 while editing continues, or 0 after the field was committed through keyboard_ok; keys
 /// that reach default leave the field at L1.
 /// </summary>
 public int key_down(Keys i_o, bool i_shift_b, bool i_control_b)
 {
  // Any key other than Left, Right or End held with shift clears the selection highlight.
  if (Keys.Right != i_o && Keys.Left != i_o && Keys.End != i_o || !i_shift_b)
  {
   if (-1 != key_copy_start)
   {
    display();
    key_copy_start = -1;
   }
  }
  switch (i_o)
  {
   case Keys.Back:
    if (0 == unicode)
    {
     break;
    }
    // Backspace without Ctrl steps left over one character (two indexes for a pair), records its
    // width as form_old and then reuses the Delete code.
    if (!i_control_b)
    {
     unicode--;
     form -= z.form_length((char)key_a[unicode]);
     if (Char.IsSurrogate((char)key_a[unicode]))
     {
      if (0 < unicode)
      {
       unicode--;
      }
     }
     form_old = z.form_length((char)key_a[unicode]);
     goto case Keys.Delete;
    }
    // Ctrl+Backspace deletes everything before the cursor; for 'M' and 'N' types it is refused
    // when that would leave a digit or '_' at position 0, where check_key would reject it.
    if (z.find_char(type(unicode), "MN"))
    {
     if (unicode < w_a.Count && ('_' == (char)w_a[unicode] || Char.IsDigit((char)w_a[unicode])))
     {
      break;
     }
    }
    w_a = new ArrayList(key_a);
    w_a.RemoveRange(0, unicode);
    if (!check_length())
    {
     break;
    }
    if (!check_change_type_all())
    {
     break;
    }
    key_a = new ArrayList(w_a);
    form_length = z.form_length(z.to_string(w_a));
    unicode = form = 0;
    display();
    break;
   case Keys.Left:
    // Left at the start leaves the field. Otherwise the cursor steps back past a surrogate half
    // and kind-0 characters to their base, and form drops by that base's width.
    if (0 == unicode)
    {
     goto default;
    }
    unicode--;
    if (Char.IsSurrogate((char)key_a[unicode]))
    {
     if (0 < unicode)
     {
      unicode--;
     }
    }
    while (true)
    {
     if (0 < unicode)
     {
      if (0 == z.kind_code((char)key_a[unicode]))
      {
       unicode--;
      }
      else
      {
       break;
      }
     }
     else
     {
      break;
     }
    }
    form -= z.form_length((char)key_a[unicode]);
    if (i_shift_b)
    {
     key_copy(0);
    }
    break;
   case Keys.Right:
    // Right does nothing at the end of the text and leaves the field when the next position would
    // reach length0; otherwise it steps over the character, its pair half and any combining marks
    // after it.
    if (0 == form_old)
    {
     break;
    }
    if (!(form + form_old < data_o.length0))
    {
     goto default;
    }
    if (i_shift_b)
    {
     if (-1 == key_copy_start)
     {
      key_copy_start = unicode;
      key_copy_form = form;
     }
    }
    if (Char.IsSurrogate((char)key_a[unicode]))
    {
     unicode++;
    }
    form += form_old;
    unicode++;
    while (true)
    {
     if (unicode < key_a.Count && z.UNION == z.kind_code((char)key_a[unicode]))
     {
      unicode++;
     }
     else
     {
      break;
     }
    }
    if (i_shift_b)
    {
     key_copy(0);
    }
    break;
   case Keys.Insert:
    if (!sw_insert_b)
    {
     sw_insert_b = true;
    }
    else
    {
     sw_insert_b = false;
    }
    break;
   case Keys.Delete:
    // Delete does nothing with no character under the cursor; for 'M' and 'N' at position 0 it is
    // refused when the second character is a digit or '_'.
    if (0 == form_old)
    {
     break;
    }
    if (z.find_char(type(unicode), "MN"))
    {
     if (unicode == 0 && w_a.Count > 1 && ('_' == (char)w_a[1] || Char.IsDigit((char)w_a[1])))
     {
      break;
     }
    }
    // Without Ctrl it removes the character, its pair half and following kind-0 marks; with Ctrl
    // it truncates from the cursor to the end. The result must pass both checks before it replaces
    // key_a.
    if (!i_control_b)
    {
     w_a = new ArrayList(key_a);
     if (Char.IsSurrogate((char)w_a[unicode]))
     {
      w_a.RemoveAt(unicode);
     }
     w_a.RemoveAt(unicode);
     while (true)
     {
      if (unicode < w_a.Count && 0 == z.kind_code((char)w_a[unicode]))
      {
       w_a.RemoveAt(unicode);
      }
      else
      {
       break;
      }
     }
     form_length -= form_old;
    }
    else
    {
     w_a = new ArrayList(key_a);
     w_a.RemoveRange(unicode, w_a.Count - unicode);
     form_length = z.form_length(z.to_string(w_a));
    }
    if (!check_length())
    {
     break;
    }
    if (!check_change_type_all())
    {
     break;
    }
    key_a = new ArrayList(w_a);
    display();
    break;
   case Keys.Next:
    break;
   case Keys.Prior:
    break;
   case Keys.Up:
    goto default;
   case Keys.Home:
    // Home and End leave the field in the START kind.
    if ("START" == z.program_o.now_kind_s)
    {
     goto default;
    }
    if (key_a.Count == 0 || 0 == unicode)
    {
     break;
    }
    unicode = form = 0;
    break;
   case Keys.End:
    if ("START" == z.program_o.now_kind_s)
    {
     goto default;
    }
    if (0 == key_a.Count)
    {
     break;
    }
    if (i_shift_b)
    {
     if (-1 == key_copy_start)
     {
      key_copy_start = unicode;
      key_copy_form = form;
     }
    }
    // End puts the cursor on the last character and moves past it only if it still fits before
    // length0, so key_copy(1) is used to include that last character in the selection.
    unicode = key_a.Count - 1;
    form = z.form_length(z.to_string(key_a), unicode);
    if (form + z.form_length((char)key_a[unicode]) < data_o.length0)
    {
     form += z.form_length((char)key_a[unicode]);
     unicode++;
    }
    if (i_shift_b)
    {
     key_copy(1);
    }
    break;
   default:
    goto L1;
  }
  return 1;

  L1:
  w_a = new ArrayList(key_a);
  if (Keys.Left == i_o || Keys.Escape == i_o || Keys.Up == i_o)
  {
  }
  else
  {
   if (('/' == ((ic_data)z.program_o.now_a[z.program_o.now_cnt]).mark2_c && "DATA" == z.program_o.now_kind_s || "JUDGE" == z.program_o.now_kind_s) && Keys.Return != i_o)
   {
   }
   else if (fin_check(w_a))
   {
    keyboard_ok();
    return 0;
   }
   z.beep();
   return 1;
  }
  keyboard_ok();
  return 0;
 }

 /// <summary>
 /// Writes w_a, not key_a, to data_o.data_s, so the final fin_check-normalized text must be in w_a;
 /// it then erases the caret and clears z.sw_keyboard.
 /// </summary>
 private void keyboard_ok()
 {
  String wk_s = z.to_string(w_a);
  data_o.data_s = wk_s;
  caret(0);
  z.sw_keyboard = 0;
 }

 /// <summary>
 /// Normalizes i_a in place and returns whether it is acceptable. For '-' and '+' types it strips
 /// leading zeros, trailing decimal zeros and a trailing point: "-007.50" becomes "-7.5", and "000"
 /// becomes "0", since the loop keeps one digit before the point.
 /// </summary>
 private bool fin_check(ArrayList i_a)
 {
  int j = z.to_string(i_a).Length;
  if (z.equal(type_s, "-", "+"))
  {
    int i = i_a.IndexOf('.');
    if (-1 == i)
    {
     i = i_a.Count;
    }
    i--;
    for (int t1 = 0; i > t1; t1++)
    {
     if ('-' == (char)i_a[t1])
     {
     }
     else if ('0' == (char)i_a[t1])
     {
      i_a.RemoveAt(t1);
      t1--;
      i--;
     }
     else
     {
      break;
     }
    }
    if (!(-1 == i_a.IndexOf('.')))
    {
     for (int t1 = i_a.Count - 1; !(0 > t1); t1--)
     {
      if ('0' == (char)i_a[t1])
      {
       i_a.RemoveAt(t1);
      }
      else
      {
       break;
      }
     }
    }
    if (0 < i_a.Count)
    {
     if ('.' == (char)i_a[i_a.Count - 1])
     {
      i_a.RemoveAt(i_a.Count - 1);
     }
    }
    j = z.to_string(i_a).Length;
  }

  // A '-' value starting with a minus needs a nonzero digit, so "-0" is refused; a passing value
  // skips the '+' and 'F' checks.
  if ("-" == type_s && 0 < j)
  {
   if ('-' == (char)i_a[0])
   {
    foreach (Char c in i_a)
    {
     if ('1' <= c && '9' >= c)
     {
      goto L1;
     }
    }
    return false;
   }
  }
  if ("+" == type_s)
  {
   foreach (Char c in i_a)
   {
    if ('-' == c)
    {
     return false;
    }
   }
  }
  // 'F' must parse as a double whose ToString fits in length0; empty is accepted.
  if ("F" == type_s)
  {
   s = z.to_string(i_a);
   if ("" == s)
   {
    return true;
   }
   try
   {
    dd = Convert.ToDouble(s);
   }
   catch (Exception)
   {
    return false;
   }
   s = dd.ToString();
   if (s.Length > data_o.length0)
   {
    return false;
   }
   return true;
  }

  // For other types length2 is a minimum character count; only D, T and E go on to the date
  // handling.
  L1:
  if (data_o.length2 > j && !z.equal(type_s, "+", "-", "F"))
  {
   return false;
  }
  else if (!z.equal(type_s, "D", "T", "E"))
  {
   return true;
  }
  today_c8 = new char[8];
  s = "????????";
  // 'D' accepts 0, 2, 4 or 8 characters and fills missing parts from z.sql_o.sql_date; 'T' and 'E'
  // accept 0, 12, 14 or 17.
  if (z.equal(type_s, "D"))
  {
   if (!z.equal(j, 0, 2, 4, 8))
   {
    return false;
   }
   if (8 > j)
   {
    s = z.sql_o.sql_date();
   }
  }
  else
  {
   if (!z.equal(j, 0, 12, 14, 17))
   {
    return false;
   }
   if (0 == j)
   {
    s = z.sql_o.sql_time();
   }
  }
  // An empty 'D' or 'T' field with length2 0 stays empty; otherwise an empty field is filled with
  // the sql_o value.
  if (0 == j)
  {
   if (z.equal(type_s, "D", "T"))
   {
    if (0 == data_o.length2)
    {
     return true;
    }
   }
   i_a.Clear();
   for (int i = 0; s.Length > i; i++)
   {
    i_a.Add(s[i]);
   }
   return true;
  }
  else
  {
   // Typed pairs go into the 8-slot buffer: y into slots 0-1, open 2-3, ymd 4-5, hms 6-7, in the
   // order set by z.date_ymd_s. With "M" and 8 characters, typed pairs 0-1, 2-3, 4-5, 6-7 go to
   // slots 4-5, 6-7, 0-1, 2-3; set_key applies the reverse when loading.
   int y = -1;
   int open = y;
   int ymd = y;
   int hms = y;
   for (int i = 0; 8 > i; i++)
   {
    today_c8[i] = s[i];
   }
   if (2 == j)
   {
    hms = 0;
   }
   else if (4 == j)
   {
    if ("D" != z.date_ymd_s)
    {
     ymd = 0;
     hms = 2;
    }
    else
    {
     hms = 0;
     ymd = 2;
    }
   }
   else if (6 == j)
   {
    if ("Y" == z.date_ymd_s)
    {
     open = 0;
     ymd = 2;
     hms = 4;
    }
    else if ("M" == z.date_ymd_s)
    {
     ymd = 0;
     hms = 2;
     open = 4;
    }
    else
    {
     hms = 0;
     ymd = 2;
     open = 4;
    }
   }
   else if (8 <= j)
   {
    if ("Y" == z.date_ymd_s)
    {
     y = 0;
     open = 2;
     ymd = 4;
     hms = 6;
    }
    else if ("M" == z.date_ymd_s)
    {
     ymd = 0;
     hms = 2;
     y = 4;
     open = 6;
    }
    else
    {
     hms = 0;
     ymd = 2;
     y = 4;
     open = 6;
    }
   }
   if (-1 != y)
   {
    for (int i = 0; 2 > i; i++)
    {
     today_c8[i] = (char)i_a[y++];
    }
   }
   if (-1 != open)
   {
    for (int i = 2; 4 > i; i++)
    {
     today_c8[i] = (char)i_a[open++];
    }
   }
   if (-1 != ymd)
   {
    for (int i = 4; 6 > i; i++)
    {
     today_c8[i] = (char)i_a[ymd++];
    }
   }
   if (-1 != hms)
   {
    for (int i = 6; 8 > i; i++)
    {
     today_c8[i] = (char)i_a[hms++];
    }
   }
   String wk_s = new String(today_c8);
   // The assembled characters must come back unchanged from z.date, and they then replace the
   // first 8 characters in slot order.
   if (wk_s != z.date(wk_s))
   {
    return false;
   }
   for (int i = 0; 8 > i; i++)
   {
    if (i_a.Count > i)
    {
     i_a[i] = today_c8[i];
    }
    else
    {
     i_a.Add(today_c8[i]);
    }
   }
   // Characters after the first 8 are bounded digit by digit: positions 8-9 at most "23", and
   // positions 10 and 12 at most '5'.
   if (z.equal(type_s, "E", "T"))
   {
    if (8 < i_a.Count)
    {
     if ('2' < (char)i_a[8])
     {
      return false;
     }
    }
    if (9 < i_a.Count)
    {
     if ('2' == (char)i_a[8])
     {
      if ('3' < (char)i_a[9])
      {
       return false;
      }
     }
    }
    if (10 < i_a.Count)
    {
     if ('5' < (char)i_a[10])
     {
      return false;
     }
    }
    if (12 < i_a.Count)
    {
     if ('5' < (char)i_a[12])
     {
      return false;
     }
    }
   }
   return true;
  }
 }

 /// <summary>
 /// Redraws the caret when editing is active or the on flag is set, then moves from the
 /// sw_on_keyboard state to sw_keyboard 1.
 /// </summary>
 public void caret_set()
 {
  if (z.sw_keyboard != 0 || z.SW_OFF != z.sw_on_keyboard)
  {
   caret();
   z.sw_on_keyboard = z.SW_OFF;
   z.sw_keyboard = 1;
  }
 }

 public void caret()
 {
  caret(!(z.FOCUS_OFF == z.sw_focus || z.SW_OFF == z.sw_on_keyboard && z.sw_keyboard == 0) ? z.SW_ON : z.SW_OFF);
 }

 /// <summary>
 /// Draws (i_on 1) or erases the caret box, converting the position through scroll_set and giving
 /// up when it returns false. It also sets form_old, which the editing methods rely on.
 /// </summary>
 public void caret(int i_on)
 {
  if (z.sw_keyboard == 0 && z.SW_OFF == z.sw_on_keyboard)
  {
   return;
  }
  int xx = column + form;
  int yy = line;
  if (!z.program_o.scroll_set(ref xx, ref yy))
  {
   return;
  }
  string s;
  // The drawn text covers the whole pair, or the base with its following kind-0 marks; past the
  // end a space is drawn and form_old becomes 0.
  if (key_a.Count > unicode)
  {
   s = "" + (char)key_a[unicode];
   if (Char.IsSurrogate((char)key_a[unicode]) && key_a.Count > unicode + 1)
   {
    s += (char)key_a[unicode + 1];
   }
   else
   {
    for (int i = unicode + 1; i < key_a.Count; i++)
    {
     if (0 == z.kind_code((char)key_a[i]))
     {
      s += (char)key_a[i];
     }
     else
     {
      break;
     }
    }
   }
   form_old = z.form_length(s[0]);
  }
  else
  {
   s = " ";
   form_old = 0;
  }
  try
  {
   z.graphics_o.FillRectangle(1 == i_on ? z.brush_ox[sw_insert_b ? z.DARKGRAY : z.BLACK] : data_o.brush_o, z.x_font * xx - z.x_font / 2 - 2, z.y_font * (yy - 1) - 1, z.x_font * z.form_length(s[0]), z.y_font - 1);
   z.text_renderer(z.graphics_o, z.set_display(data_o.type2_c, s), data_o.font_o, 1 == i_on ? Color.White : Color.Black, z.x_font * (xx - 1), z.y_font * (yy - 1), z.x_font * z.form_length(s[0]) + 2, z.y_font - 1);
  }
  catch (Exception)
  {
  }
 }

 public int get_unicode()
 {
  return unicode;
 }

 public int caret_line()
 {
  return line;
 }
 public int caret_column()
 {
  return column;
 }
 public int caret_column_end()
 {
  return column + data_o.length0;
 }
 public int caret_column_form()
 {
  return column + form;
 }
 public int caret_length()
 {
  // Width of the element at the cursor, or 1 past the end.
  return key_a.Count > unicode ? z.form_length(key_a[unicode].ToString()) : 1;
 }

 /// <summary>
 /// Commits through sql_close, computes the absolute position from the field's offsets, and resets
 /// insert mode and the selection. A blank type1_s becomes "/" in the SET kind and "S" otherwise.
 /// Numeric and date fields are repainted, and the IME is on only outside "EN" for a type starting
 /// with '*' or 'J'.
 /// </summary>
 public void keyboard(ic_data i_data_o, int i_line, int i_column, int i_unicode, int i_sw_caret_keep, String i_kind_s)
 {
  z.sql_o.sql_close(z.COMMIT, 1);
  key_copy_start = -1;
  line = i_line + i_data_o.line;
  column = i_column + i_data_o.column;
  data_o = i_data_o;
  sw_insert_b = false;
  if (z.equal(data_o.type1_s, " ", ""))
  {
   type_s = "SET" == i_kind_s ? "/" : "S";
  }
  else
  {
   type_s = data_o.type1_s;
  }
  set_key(data_o.data_s, 0, i_sw_caret_keep);
  if (z.equal(type_s, "+", "-", "D", "T", "E"))
  {
   display();
  }
  z.sw_on_keyboard = z.SW_ON;
  caret();
  if ("EN" != z.lang_s && z.find_char(type_s[0], "*J"))
  {
   z.sc_o.ImeMode = ImeMode.On;
  }
  else
  {
   z.sc_o.ImeMode = ImeMode.Off;
  }
 }

 public String key()
 {
  return z.to_string(key_a);
 }

 /// <summary>
 /// Loads i_s into key_a, cut to length0 characters. For date types in a non-"Y" order, stored
 /// slots 4-5 and 6-7 come first (in that order for "M", swapped otherwise), then slots 0-3, the
 /// display order that fin_check reads back.
 /// </summary>
 public void set_key(String i_s, int i_unicode, int i_sw_caret_keep)
 {
  key_a.Clear();
  if (z.equal(type_s, "D", "T", "E") && "Y" != z.date_ymd_s && 8 <= i_s.Length)
  {
   int di, ti;
   if ("M" == z.date_ymd_s)
   {
    ti = 4;
    di = 6;
   }
   else
   {
    ti = 6;
    di = 4;
   }
   for (int i = 0; 2 > i; i++)
   {
    key_a.Add(i_s[ti++]);
   }
   for (int i = 0; 2 > i; i++)
   {
    key_a.Add(i_s[di++]);
   }
   for (int i = 0; 4 > i; i++)
   {
    key_a.Add(i_s[i]);
   }
   if (z.equal(type_s, "T", "E"))
   {
    if (8 < i_s.Length)
    {
     for (int i = 8; i_s.Length > i && data_o.length0 > i; i++)
     {
      key_a.Add(i_s[i]);
     }
    }
   }
  }
  else
  {
   for (int i = 0; i_s.Length > i && data_o.length0 > i; i++)
   {
    key_a.Add(i_s[i]);
   }
  }
  w_a = new ArrayList(key_a);
  // Only SW_OFF resets the cursor, form and form_length; otherwise they keep their old values.
  if (z.SW_OFF == i_sw_caret_keep)
  {
   form_length = z.form_length(i_s);
   unicode = i_unicode;
   if (0 == unicode)
   {
    form = 0;
   }
   else
   {
    form = z.form_length(i_s, unicode);
   }
  }
 }

 /// <summary>
 /// Highlights from the selection start up to the cursor, including the character at the cursor
 /// when i_i is 1, and puts that text on the clipboard. Nothing happens with no selection or an
 /// empty range, and a drawing error skips the clipboard.
 /// </summary>
 public void key_copy(int i_i)
 {
  if (-1 == key_copy_start)
  {
   return;
  }
  if (key_copy_start >= unicode + i_i)
  {
   return;
  }
  String str = "";
  int wk_form = 0;
  for (int i = key_copy_start; i < unicode + i_i && i < key_a.Count; i++)
  {
   str += key_a[i];
   wk_form += z.form_length((char)key_a[i]);
  }
  if ("" == str)
  {
   return;
  }
  int x = (column + key_copy_form - 1) * z.x_font;
  int x_text = x;
  int w = wk_form * z.x_font;
  x += z.x_font / 2 - 1;
  int y = (line - 1) * z.y_font;
  int h = z.y_font - 1;
  try
  {
   z.graphics_o.FillRectangle(z.brush('D'), x - 1, y - 1, w, h);
   z.text_renderer(z.graphics_o, str, data_o.font_o, Color.Black, x_text, y, w + 2, h);
  }
  catch (Exception)
  {
   return;
  }
  Clipboard.SetDataObject(str, true);
 }

 /// <summary>
 /// Copies the text from the cursor to the end onto the clipboard without changing the field.
 /// </summary>
 public void ctrl_c()
 {
  String wk_s = "";
  int wk_form = 0;
  for (int i = unicode; i < key_a.Count; i++)
  {
   wk_s += key_a[i];
   wk_form += z.form_length((char)key_a[i]);
  }
  Clipboard.SetDataObject(wk_s, true);
 }
}
