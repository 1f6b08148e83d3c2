/*
 * Runs an in-place, single-line editor for one screen field, keeping characters in a fixed grid of
 * character cells where full-width characters take two cells. keyboard() binds a field and loads
 * its text through set_key(). key_press() then handles typed characters and key_down() handles
 * navigation and edit keys. Each edit is built in the working list w_a and checked by check_key()
 * and check_length() before it is copied into the committed list key_a. unicode (element index)
 * and form (cell column) track the caret, and form_old is the width caret(int) measured under it.
 * keyboard_ok() writes w_a back to the field's data_s and ends editing.
 */
using System;
using System.Collections;

using System.Drawing;
using System.Windows.Forms;

using IBM.Data.DB2;
using Npgsql;
using System.Data.OracleClient;

public partial class ic_keyboard
{
    private ic_z z;
    /// <summary>
    /// The field being edited, set by keyboard(). It supplies the display kind (type2_c), cell
    /// width (length0), total and decimal digit limits (length1, length2), and the font and brush
    /// used for drawing.
    /// </summary>
    private ic_data data_o;
    //
    private bool sw_insert_b;
    //
    private int line;
    private int column;
    /// <summary>
    /// form is the caret's column in display cells and unicode its index in key_a. They differ once
    /// a full-width character, a surrogate pair or a combining mark precedes the caret.
    /// </summary>
    private int form;
    /// <summary>
    /// Total display width of the buffer in cells. key_press adjusts it by the new width minus
    /// form_old rather than recounting.
    /// </summary>
    private int form_length;
    private int unicode;
    /// <summary>
    /// Width of the character under the caret, set by caret(int), or 0 when the caret sits past the
    /// last character. Right, Delete and insert mode test it for zero to detect the end position.
    /// </summary>
    private int form_old;
    //
    private int key_copy_start = -1;
    private int key_copy_form;
    //
    private string type_s;
    //
    private decimal d;
    private double dd;
    private string s;
    //
    private ArrayList key_a = new ArrayList();
    private ArrayList w_a = new ArrayList();
    //
    private char[] today_c8 = new char[8];
    //
    private char surrogate_c = ' ';
    public int sw_surrogate;
    //
    public ic_keyboard(
        ic_z i_z
    )
    {
        // Starts with an empty buffer. A field is bound only later, by keyboard(), which must run
        // before any other editing call because data_o and type_s are read everywhere.
        z = i_z;
        //
        w_a = new ArrayList(key_a);
    }
    /// <summary>
    /// Queues a repaint of the whole committed text at the field position, formatted by set_display
    /// for the field's display kind and clipped to length0 cells.
    /// </summary>
    private void display()
    {
        z.program_o.paint_list_o.add(
            z.set_display(
                data_o.type2_c
                ,z.to_string(key_a)
            )
            ,line
            ,column
            ,data_o.length0
            ,data_o.font_s
            ,data_o.font_o
            ,data_o.brush_o
            ,z
        );
    }
    /// <summary>
    /// Feeds a string through key_press as if typed, mapping control characters to '?' and stopping
    /// at the first key not accepted (result other than 2). With i_sw 1 it first clears the buffer
    /// and caret, then commits the result through keyboard_ok.
    /// </summary>
    public void auto(
        int i_sw // 1.fin
        ,string i_s
    )
    {
        if(1 == i_sw){
            w_a.Clear();
            key_a = new ArrayList(w_a);
            // form_old 0 makes key_press take the overwrite/append path, so the text is appended
            // from position 0 even if insert mode is on.
            form_old = form_length = form = unicode = 0;
        }
        char c;
        string s = i_s;
        int i;
        for(i = 0;i < s.Length;i++){
            c = s[i];
            if(2 != key_press(c >= ' ' ? c : '?')){
                break;
            }
        }
        // keyboard_ok reads w_a, so it must match key_a even when the last key was rejected and
        // w_a holds a discarded edit.
        w_a = new ArrayList(key_a);
        if(1 == i_sw){
            keyboard_ok();
            form_old = form_length = form = unicode = 0;
        }
        display();
    }
    private bool check_change_type_all()
    {
        // Only positional types (more than one type character) need this. After a deletion shifts
        // characters to new positions, each one is rechecked against the type of its new position.
        // check_key may change the case of a character through ref, so the change is stored back.
        // The method returns false at the first character rejected.
        if(1 < type_s.Length){
            char key_c;
            for(int i = 0;i < w_a.Count;i++){
                key_c = (char)w_a[i];
                if(0 != check_key(ref key_c,type(i),i,data_o)){
                    return false;
                }
                w_a[i] = key_c;
            }
        }
        return true;
    }
    /// <summary>
    /// Rejects w_a if it is wider than length0 cells. For numeric types '+' and '-' it also checks
    /// digit counts. Example: with length1 5 and length2 2, "123.45" passes (3 integer digits ≤
    /// 5-2, 2 decimals ≤ 2), "1234" fails with 4 integer digits and "1.234" fails with 3 decimals.
    /// Other types limit the element count to length1. The parsed text is left in the field s.
    /// </summary>
    private bool check_length()
    {
        s = z.to_string(w_a);
        if(z.form_length(s) > data_o.length0){
            return false;
        }
        if(z.equal(type_s,"-","+")){
            if(string.Empty == s){
                return true;
            }
            // Partial input such as "12." or a lone "-" is completed with "0" so it parses while
            // still being typed.
            if(s.EndsWith(".") || s.EndsWith("-")){
                s = s + "0";
            }
            try{
                d = Convert.ToDecimal(s); // ex.parse
            }catch(Exception){
                return false;
            }
            // The decimal is formatted again so digit counts come from its normalised form rather
            // than the raw keystrokes.
            s = d.ToString();
            int i = s.IndexOf('.');
            if(
                0 != data_o.length2
                && -1 != i
                && data_o.length2 < s.Length - i - 1
            ){
                return false;
            }
            int l;
            if(-1 == i){
                l = s.Length;
            }else{
                l = i;
            }
            // A leading minus sign does not count toward the integer digits.
            if(s.StartsWith("-")){
                l--;
            }
            if(l > data_o.length1 - data_o.length2){
                return false;
            }
        }else{
            if(s.Length > data_o.length1){
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the type character for position i_i. Positions beyond type_s reuse its last
    /// character, so a one-character type applies to the whole field.
    /// </summary>
    private char type(int i_i)
    {
        return i_i >= type_s.Length ? type_s[type_s.Length - 1] : type_s[i_i];
    }
    /// <summary>
    /// Applies one typed character at the caret and returns -1 (rejected, beep), 2 (accepted, caret
    /// advanced), 1 (field full, stay in the editor) or 0 (field full, committed). Characters that
    /// can break the fixed cell grid are reconciled: when an overwrite swaps a half-width for a
    /// full-width character, neighbouring cells are padded with spaces or merged. Combining marks
    /// are kept only if they do not widen their base.
    /// </summary>
    public int key_press(
      char i_c
    )
    {
        int i_kind_code;
        int i = 2; // -1.error
                  //  1.continue
                  //  2.accept
                  //  0.fin
        int w_unicode = unicode;
        int w_form = form;
        //
        i_kind_code = z.kind_code(i_c); 
        // surrogate pair -------------------->
        if(
            0 == sw_surrogate
            && z.SURROGATE == i_kind_code
        ){
            // The first half of a pair is only remembered and reported as accepted. The real edit
            // happens when the second half arrives.
            surrogate_c = i_c;
            sw_surrogate = 1;
            return(i);
        }
        //
        if(
            1 == sw_surrogate
            && z.SURROGATE != i_kind_code
        ){
            // A pending first half followed by anything that is not a surrogate is rejected, and
            // the pending half is dropped.
            goto L2;
        }
        // copy ------------------------------>
        if(-1 != key_copy_start){
            // Any typed key removes the Shift selection highlight by repainting the plain text.
            display();
            key_copy_start = -1;
        }
        //
        if(0 != check_key(ref i_c,type(w_unicode),w_unicode,data_o)){
            // The character is checked against the type of the caret position. check_key may
            // upper-case i_c before it is used below.
            goto L2;
        }
        w_a = new ArrayList(key_a);
        //
        if(sw_insert_b && 0 != form_old){
            // insert new ------------------------------->
            w_a.Insert(w_unicode,i_c);
            // Insert mode acts only while the caret is over an existing character (form_old
            // non-zero); at the end of the text the key is appended instead. Inserting the saved
            // first half at the same index places it before i_c.
            if(1 == sw_surrogate){
                w_a.Insert(w_unicode,surrogate_c);
            }
            if( ! check_length()){
                goto L2;
            }
            // This path skips the end-of-field check at L1, so inserting never finishes the field
            // by itself.
            w_form = w_form + z.form_length(i_c);
            w_unicode = w_unicode + 1;
            if(1 == sw_surrogate){
                w_unicode = w_unicode + 1;
            }
        }else{
            if(z.UNION == i_kind_code){
                // union ----------------------------------->
                int w;
                // A combining mark needs a preceding base character, so it is refused at position
                // 0.
                if(0 == w_unicode){
                    goto L2;
                }
                if(w_unicode >= w_a.Count){
                    w_a.Add(i_c);
                }else{
                    w_a.Insert(w_unicode,i_c);
                    // Inserting the mark grew the list past length0 elements. The character after
                    // the mark is dropped (with its pair half, if any), along with the marks that
                    // followed it.
                    if(w_a.Count > data_o.length0){
                        // delete unicode after union
                        // surrogate orginal
                        w = w_unicode + 1;
                        if(z.SURROGATE == z.kind_code((char)w_a[w])){
                            w_a.RemoveAt(w++);
                        }
                        if(w < w_a.Count){
                            w_a.RemoveAt(w++);
                        }
                        // union org
                        for(;w<w_a.Count;w++){
                            if(z.UNION == z.kind_code((char)w_a[w])){
                                w_a.RemoveAt(w);
                            }else{
                                break;
                            }
                        }
                    }
                }
                //
                string s_s = string.Empty;
                // Walks back from the new mark over earlier marks to the base character,
                // collecting base plus marks into s_s. w ends on the base.
                w = w_unicode;
                for(;-1 < w;w--){
                    s_s = (char)w_a[w] + s_s;
                    if(z.UNION != z.kind_code((char)w_a[w])){
                        break;
                    }
                }
                // surrogatee check
                if(z.SURROGATE == z.kind_code((char)w_a[w])){
                    // Marks on a surrogate-pair base are refused.
                    goto L2;
                }
                // union check
                Size size_o = TextRenderer.MeasureText(
                    s_s
                    ,data_o.font_o
                    ,new Size(1,1)
                    ,TextFormatFlags.NoPrefix
                );
                // The combination is kept only if it renders exactly as wide as its base alone
                // (s_s.Substring(0,1)), so it merged into one glyph. A mark that adds visible width
                // would break the fixed character-cell layout.
                if(
                    size_o.Width
                    != TextRenderer.MeasureText(
                        s_s.Substring(0,1)
                        ,data_o.font_o
                        ,new Size(1,1)
                        ,TextFormatFlags.NoPrefix
                    ).Width
                ){
                    goto L2;
                }
            }else{
                // over write ------------------------------->
                if(w_unicode >= w_a.Count){
                    // At the end of the text the key (with its pending first half) is simply
                    // appended.
                    if(1 == sw_surrogate){
                        w_a.Add(surrogate_c);
                    }
                    w_a.Add(i_c);
                }else{
                    int old_unicode;
                    int old_code;
                    int old_next_code;
                    // Overwrite inside the text. old_code is the kind of the character being
                    // replaced. Combining marks and KANA count as half-width, so they are treated
                    // as one cell.
                    old_unicode = unicode;
                    old_code = z.kind_code((char)w_a[old_unicode]);
                    if(z.equal(
                            old_code
                            ,z.UNION
                            ,z.KANA)
                    ){
                        old_code = z.HALF;
                    }
                    //
                    old_next_code = -1;
                    // Combining marks on the old character are removed first, so old_next_code is
                    // the kind of the next real character, or -1 when there is none.
                    while(true){
                        if(old_unicode + 1 < w_a.Count){
                            old_next_code = z.kind_code((char)w_a[old_unicode + 1]);
                            if(z.UNION == old_next_code){
                                w_a.RemoveAt(old_unicode + 1);
                            }else{
                                break;
                            }
                        }else{
                            old_next_code = -1;
                            break;
                        }
                    }
                    // 
                    if(z.KANA == old_next_code){
                        old_next_code = z.HALF;
                    }
                    // The new character (or the pending first half of a pair) takes the old one's
                    // slot. old_unicode now points just past it, and the branches below fix the
                    // cells that follow.
                    w_a[old_unicode++]
                        = z.SURROGATE != i_kind_code ? i_c : surrogate_c;
                    // <--- key code == org
                    if(z.HALF == i_kind_code){
                        // --------------------------------->
                        // half
                        //
                        // org: half
                        if(z.HALF == old_code){
                            goto L0;
                        }
                        // org: full
                        if(z.FULL == old_code){
                            // Half over full: a trailing full character is simply replaced,
                            // otherwise a space fills the freed second cell so later characters
                            // keep their columns.
                            if(-1 == old_next_code){
                                // append
                                goto L0;
                            }
                            w_a.Insert(old_unicode++,' ');
                            goto L0;
                        }
                        // org: other
                        w_a[old_unicode] = ' ';
                        goto L1;
                    }
                    // <---------------------------------
                    if(z.FULL == i_kind_code){
                        // --------------------------------->
                        // full
                        //
                        // org: half
                        if(z.HALF == old_code){
                            // Full over half: at the end it is simply replaced. A following
                            // half-width character is removed, so the two half cells become one
                            // full cell.
                            if(-1 == old_next_code){
                                // append
                                goto L0;
                            }
                            // half
                            if(z.HALF == old_next_code){
                                w_a.RemoveAt(old_unicode);
                                goto L0;
                            }
                            // full
                            w_a[old_unicode++] = ' ';
                            if(z.FULL == old_next_code){
                                goto L0;
                            }
                            // other
                            w_a.RemoveAt(old_unicode);
                            goto L1;
                        }
                        // org: full
                        if(z.FULL == old_code){
                            goto L0;
                        }
                        // org: other
                        w_a.RemoveAt(old_unicode);
                        goto L1;
                    }
                    // <---------------------------------
                    // other
                    //
                    // org: half
                    if(z.HALF == old_code){
                        // append
                        if(-1 == old_next_code){
                            w_a.Add(i_c);
                            goto L0;
                        }
                        // half
                        w_a[old_unicode++] = i_c;
                        if(z.HALF == old_next_code){
                            goto L0;
                        }
                        if(z.FULL == old_next_code){
                            // append
                            if(old_unicode == w_a.Count){
                                goto L0;
                            }
                            // insert
                            w_a.Insert(old_unicode++,' ');
                            goto L0;
                        }
                        w_a[old_unicode] = ' ';
                        goto L1;
                    }
                    // org: full
                    if(z.FULL == old_code){
                        if(-1 == old_next_code){
                            // append
                            w_a.Add(i_c);
                        }else{
                            // Over a full character the second element is inserted, so both
                            // elements share the old full cell's position.
                            w_a.Insert(old_unicode++,i_c);
                        }
                    }else{
                        // org: other
                        w_a[old_unicode] = i_c;
                        goto L1;
                    }
                    // Removes combining marks left directly after the new character, since they
                    // belonged to the replaced one.
                    L0:
                    // union delete
                    while(old_unicode < w_a.Count){
                        if(z.UNION == z.kind_code((char)w_a[old_unicode])){
                            w_a.RemoveAt(old_unicode);
                        }else{
                            break;
                        }
                    }
                }
            } // <------------- over write
            L1:
            if( ! check_length()){
                goto L2;
            }
            // The caret advances only while a cell remains after the new character. Example: with
            // length0 10, form 8 and a width-1 key, 9 < 10 advances. With form 9 the field is full
            // and fin_check decides whether input is complete.
            if(w_form + z.form_length(i_c) < data_o.length0){
                w_unicode = w_unicode + sw_surrogate + 1;
                w_form = w_form + z.form_length(i_c);
                i = 2;
            }else{
                if( ! fin_check(w_a)){
                    goto L2;
                }
                // Rows marked '/' in DATA kind, and every JUDGE row, stay in the editor when full
                // (result 1). Otherwise the text is committed and 0 ends editing.
                if(
                    '/' == ((ic_data)z.program_o.now_a[z.program_o.now_cnt]).mark2_c
                    && "DATA" == z.program_o.now_kind_s
                    || "JUDGE" == z.program_o.now_kind_s
                ){
                    i = 1;
                }else{
                    keyboard_ok();
                    i = 0;
                }
            }
        } // <------------- append
        // Committing: the working list becomes key_a and the caret moves, then the field is
        // repainted.
        form_length = form_length + z.form_length(i_c) - form_old;
        key_a = new ArrayList(w_a);
        form = w_form;
        unicode = w_unicode;
        display();
        sw_surrogate = 0;
        return(i);
        // Every rejection lands here. key_a, form and unicode are untouched, so the field still
        // shows its last accepted state.
        L2:
        z.beep();
        sw_surrogate = 0;
        return(-1);
    }
    /// <summary>
    /// Returns 0 to accept o_c for type i_type_c at position i_i, or 1 to reject it, and may
    /// upper-case o_c. Field-level rules from type2_c come first. Then come the free type '!', then
    /// rules by character kind (1 is half-width and 3 full-width per the comments), and then
    /// per-type rules for half-width characters. Any case not matched falls through to acceptance.
    /// </summary>
    public int check_key(
        ref char o_c
        ,char i_type_c
        ,int i_i
        ,ic_data i_data_o
    )
    {
        if('X' == i_data_o.type2_c && z.equal(o_c,'{','}')){
            goto L1;
        }
        if(
            'I' == i_data_o.type2_c
            && z.equal(o_c,'I','O','i','o')
        ){
            goto L1;
        }
        if('!' == i_type_c){ // free
            goto L0;
        }
        // A half-width character is refused only by type 'J' here; every other type goes on to the
        // detailed checks below.
        if(1 == z.kind_code(o_c)){ // half
            if('J' == i_type_c){
                goto L1;
            }
        }else if(3 == z.kind_code(o_c)){ // full
            // A full-width character is accepted only when the field's display kind is 'K'.
            if('K' == i_data_o.type2_c){
                goto L0;
            }
            goto L1;
        }else{ // except half and full
            // Other kinds are accepted for type 'J'. In languages other than "EN" they are also
            // accepted for '*' and '/', and combining marks (kind 2) for 'N' and ':'. Everything
            // else is refused.
            if('J' == i_type_c){
                goto L0;
            }
            if("EN" != z.lang_s){
                if(z.find_char(i_type_c,"*/")){
                    goto L0; // dir name limit
                }
                if(
                    2 == z.kind_code(o_c) // union
                    && z.find_char(i_type_c,"N:")
                ){
                    goto L0;
                }
            }
            goto L1;
        }
        //
        if(':' == i_type_c){
            // Type ':' accepts any half-width character except those in the listed set, digits
            // included.
            if(z.find_char(o_c," \\/:*?\"<>|'")){ // limit file name
                goto L1;
            }
        }else if(Char.IsDigit(o_c)){ // digit
            if(0 == i_i && z.find_char(i_type_c,"MN")){ // year month value
                goto L1;
            }
            if('Z' == i_type_c){ // ZIP value
                goto L1;
            }
        }else{ // not digit
            // Types 9, D and T take digits only.
            if(z.find_char(i_type_c,"9DT")){ // primary key int date time
                goto L1;
            }
            // '.' is accepted for signed numbers only when the field has decimals (length2
            // non-zero), and always for 'F'.
            if('.' == o_c){ // . float
                if(z.find_char(i_type_c,"+-")){
                    if(0 != i_data_o.length2){ // effective length of . after
                        goto L0;
                    }
                    goto L1;
                }
                if('F' == i_type_c){ // float
                    goto L0;
                }
            }
            // '-' is accepted for type '-' only as the first character, never for '+', and
            // anywhere for 'F'.
            if('-' == o_c){ // -
                if('-' == i_type_c){ // minus
                    if(0 == i_i){
                        goto L0;
                    }
                    goto L1;
                }
                switch(i_type_c){
                    case '+':
                        goto L1;
                    case 'F':
                    goto L0;
                }
            }
            if( // e E +
                ('E' == Char.ToUpper(o_c) || '+' == o_c) 
                && 'F' == i_type_c // float
            ){
                goto L0;
            }
            // Any other non-digit is refused for numeric types '+', '-' and 'F'.
            if(z.find_char(i_type_c,"+-F")){
                goto L1;
            }
            // text
            if(Char.IsLetter(o_c)){ // letter
                // Lowercase letters are kept as typed when the display kind is 'L'.
                if(
                    Char.IsLower(o_c)
                    && (
                        z.find_char(i_type_c,"!")
                        ||'L' == i_data_o.type2_c
                    )
                ){
                    goto L0;
                }
                // cap
                if(z.find_char(i_type_c," ABCHIMNSUVZ/*#")){
                    // For these types letters are stored in uppercase and accepted. Letters for
                    // any other type are refused.
                    o_c = Char.ToUpper(o_c);
                    goto L0;
                }
                goto L1;
            }
            // upper no A-Z
            if(z.find_char(i_type_c,"AZ")){
                goto L1;
            }
            // upper no puctuations
            if(
                z.find_char(i_type_c," SU")
                && z.find_char(o_c,"]`~{}")
            ){
                goto L1;
            }
            // user id password
            if(z.find_char(i_type_c,"MN")){
                if('_' == o_c && 0 != i_i){
                    goto L0;
                }
                goto L1;
            }
            // program id menu id
            if('C' == i_type_c){
                if('-' == o_c){
                    goto L0;
                }
                goto L1;
            }
            // file name
            if('B' == i_type_c){
                // Type B accepts only the listed symbols; type C accepts only '-'.
                if(z.find_char(o_c,"-. $/+%")){
                    goto L0;
                }
                goto L1;
            }
            // object name
            if(
                'I' == i_type_c
                && z.find_char(o_c," \\/:*?\"<>|'")
            ){
                goto L1;
            }
            // year month today value
            if(
                ' ' == o_c
                && z.find_char(i_type_c,"UV")
            ){
                goto L1;
            }
        }
        // Accept exit. Characters not caught by any rule above, such as most symbols for types
        // without a rule, reach it.
        L0:
        return(0);
        // ------------------------
        L1:
        return(1);
        // ------------------------
    }
    /// <summary>
    /// Handles a non-character key. It returns 1 to stay in the editor (including after a beep) or
    /// 0 after keyboard_ok committed the text. Left, Escape and Up leave without validation.
    /// Return, Down, reaching the end of the field and unlisted keys validate through fin_check
    /// first.
    /// </summary>
    public int key_down(
        Keys i_o
        ,bool i_shift_b
        ,bool i_control_b
    )
    {
        // Any key other than Shift with Left, Right or End removes the selection highlight and
        // forgets the selection start.
        if( ! (
            Keys.Right == i_o
            || Keys.Left == i_o
            || Keys.End == i_o
        ) || ! i_shift_b){
            if(-1 != key_copy_start){
                display();
                key_copy_start = -1;
            }
        }
        switch(i_o){
            // PageUp and PageDown are ignored; Up always leaves the field.
            case Keys.PageUp:
                goto L5;
            case Keys.PageDown:
                goto L4;
            case Keys.End:
                goto L8;
            case Keys.Home:
                goto L7;
            case Keys.Left:
                goto L0;
            case Keys.Up:
                goto L6;
            case Keys.Right:
                goto L1;
            case Keys.Down:
                goto L9;
            case Keys.Select:
                goto L9;
            case Keys.Print:
                goto L9;
            case Keys.Execute:
                goto L9;
            case Keys.PrintScreen:
                goto L9;
            case Keys.Insert:
                goto L2;
            case Keys.Delete:
                goto L3;
            case Keys.Back:
                // Backspace at the first position does nothing.
                if(0 == unicode){
                    goto L10;
                }
                // Plain Backspace moves the caret back one character, stepping over a pair's first
                // half, then deletes it through the Delete path at L3. form_old is set here
                // because caret(int) has not remeasured the new position.
                if( ! i_control_b){
                    unicode--;
                    form -= z.form_length((char)key_a[unicode]);
                    if(
                        Char.IsSurrogate((char)key_a[unicode]) // surrogate
                        && 0 < unicode
                    ){
                        unicode--;
                    }
                    form_old = z.form_length((char)key_a[unicode]);
                    goto L3; // delete
                }
                // Ctrl+Backspace deletes everything before the caret. For types M and N it is
                // refused when the character at the caret is '_' or a digit, because check_key
                // refuses those as a first character.
                if( // ex. minus
                    z.find_char(type(unicode),"MN") // ex. number
                    && unicode < w_a.Count
                    && ('_' == (char)w_a[unicode] // ex. define
                        || Char.IsDigit((char)w_a[unicode])
                    )
                ){
                    goto L10; // error
                }
                w_a = new ArrayList(key_a);
                // After this removal the caret position becomes the start; check_change_type_all
                // revalidates the shifted characters.
                w_a.RemoveRange(0,unicode); // 0-unicode
                if( ! check_length()){
                    goto L10; // error
                }
                // ex. lower to upper
                if( ! check_change_type_all()){
                    goto L10; // error
                }
                key_a = new ArrayList(w_a);
                form_length = z.form_length(z.to_string(w_a));
                form = unicode = 0; // home
                display();
                goto L10; // end
                //
                L0:
                if(0 == unicode){
                    // Left at the first position leaves the field without validation.
                    goto L11; // error
                }
                unicode--;
                // surrogate
                if(
                    Char.IsSurrogate((char)key_a[unicode])
                    && 0 < unicode
                ){
                    unicode--;
                }
                // union
                while(true){
                    // The caret skips back over combining marks to their base character, so it
                    // never rests inside a combined glyph.
                    if(
                        0 < unicode
                        && 0 == z.kind_code((char)key_a[unicode])
                    ){
                        unicode--;
                    }else{
                        break;
                    }
                }
                form -= z.form_length((char)key_a[unicode]);
                // Shift+Left only shrinks a selection started by Shift+Right or Shift+End, because
                // it never sets key_copy_start.
                if(i_shift_b){ // copy
                    key_copy(0);
                }
                goto L10;
            case Keys.Return:
                goto L11;
            case Keys.Escape:
                goto L11;
        }
        goto L9;
        // Right past the last character does nothing. Right onto the field's last cell ends
        // editing through the validated exit.
        L1:
        if(0 == form_old){
            goto L10; // cursor not move
        }
        if(form + form_old >= data_o.length0){
            goto L11; // fin
        }
        if(i_shift_b){ // copy
            if(-1 == key_copy_start){
                key_copy_start = unicode;
                key_copy_form = form;
            }
        }
        // A pair is stepped over as one character, then any combining marks after it.
        if(Char.IsSurrogate((char)key_a[unicode])){ // surrogate
            unicode++;
        }
        form += form_old;
        unicode++;
        while(true){ // union
            if(
                unicode < key_a.Count
                && z.UNION == z.kind_code((char)key_a[unicode])
            ){
                unicode++;
            }else{
                break;
            }
        }
        if(i_shift_b){ // copy
            key_copy(0);
        }
        goto L10;
        //
        L2:
        if( ! sw_insert_b){
            sw_insert_b = true;
        }else{
            sw_insert_b = false;
        }
        goto L10;
        //
        L3:
        if(0 == form_old){
            goto L10; // cusor not move
        }
        // Deleting the first character of an M or N field is refused when the second would become
        // a '_' or a digit first.
        if( // ex. minus
            z.find_char(type(unicode),"MN") // ex. number
            && 0 == unicode
            && w_a.Count > 1
            && (
                '_' == (char)w_a[1]  // ex. define
                ||Char.IsDigit((char)w_a[1])
            )
        ){
            goto L10; // error
        }
        // Removes the character under the caret with its pair half and trailing combining marks.
        // Ctrl+Delete instead cuts everything from the caret to the end.
        if( ! i_control_b){ // delete
            w_a = new ArrayList(key_a);
            if(Char.IsSurrogate((char)w_a[unicode])){ // surrogate
                w_a.RemoveAt(unicode);
            }
            w_a.RemoveAt(unicode);
            while(true){ // union
                if(
                    unicode < w_a.Count
                    && 0 == z.kind_code((char)w_a[unicode])
                ){
                    w_a.RemoveAt(unicode);
                }else{
                    break;
                }
            }
            form_length = form_length - form_old;
        }else{
            w_a = new ArrayList(key_a);
            w_a.RemoveRange(unicode,w_a.Count - unicode); // delete
            form_length = z.form_length(z.to_string(w_a));
        }
        // The shortened text must still pass the length rule and the per-position types before it
        // replaces key_a.
        if( ! check_length()){
            goto L10; // error
        }
        // min lower to digit
        // max upper to letter
        if( ! check_change_type_all()){
            goto L10; // error
        }
        key_a = new ArrayList(w_a);
        display();
        goto L10; // end
        //
        L4:
        goto L10;
        //
        L5:
        goto L10;
        //
        L6:
            goto L11;
        //
        L7:
        if("START" == z.program_o.now_kind_s){
            // In a START screen Home and End leave the editor instead of moving the caret.
            goto L11; // out of keyboard
        }
        // Home is a no-op on empty text or when already at the start.
        if(0 == key_a.Count || 0 == unicode){
            goto L10; // end
        }
        unicode = form = 0;
        goto L10;
        //
        L8:
        if("START" == z.program_o.now_kind_s){
            goto L11; // out of keyboard
        }
        if(0 == key_a.Count){
            goto L10; // end
        }
        if(i_shift_b){ // copy
            if(-1 == key_copy_start){
                key_copy_start = unicode;
                key_copy_form = form;
            }
        }
        // End puts the caret on the last character. It moves past it only if a free cell remains,
        // so a full field keeps the caret on its last character.
        unicode = key_a.Count - 1;
        form = z.form_length(z.to_string(key_a),unicode);
        if(
            form + z.form_length((char)key_a[unicode])
            <
            data_o.length0
        ){
            form = form + z.form_length((char)key_a[unicode]);
            unicode++;
        }
        if(i_shift_b){ // copy
            // Passing 1 extends the Shift selection to include the character under the caret.
            key_copy(1);
        }
        goto L10;
        //
        L9:
        goto L11;
        //
        L10:;
        // Result for staying in the editor with the caret moved or the key ignored.
        return(1);
        //
        L11:;
        // enter
        w_a = new ArrayList(key_a);
        // Leaving: w_a takes the committed text so keyboard_ok stores exactly what is shown.
        if(
            Keys.Left == i_o
            || Keys.Escape == i_o
            || Keys.Up == i_o
        ){
        }else{
            // Except for Left, Escape and Up, leaving needs fin_check to pass. On '/' DATA rows
            // and JUDGE rows only Return may leave; other keys beep and stay.
            if(
                (
                    '/' == ((ic_data)z.program_o.now_a[z.program_o.now_cnt]).mark2_c
                    && "DATA" == z.program_o.now_kind_s
                    || "JUDGE" == z.program_o.now_kind_s
                )
                && Keys.Return != i_o
                || ! fin_check(w_a)
            ){
                z.beep();
                return(1);
            }
        }
        keyboard_ok();
        return(0);
    }
    /// <summary>
    /// Stores the edited text into the field, erases the caret and marks the keyboard inactive. It
    /// reads w_a, so callers refresh w_a first.
    /// </summary>
    private void keyboard_ok()
    {
        string s;
        s = z.to_string(w_a);
        data_o.data_s = s;
        caret(0);
        z.sw_keyboard = 0;
    }
    /// <summary>
    /// Redraws the caret when editing is active or has just been switched on, then moves the
    /// switch-on flag into the active flag.
    /// </summary>
    public void caret_set()
    {
        if(
            0 != z.sw_keyboard
            || z.SW_OFF != z.sw_on_keyboard
        ){
            caret();
            z.sw_on_keyboard = z.SW_OFF;
            z.sw_keyboard = 1;
        }
    }
    /// <summary>
    /// Chooses between drawing the caret as on or off: off when focus is lost or editing is fully
    /// inactive.
    /// </summary>
    public void caret()
    {
        caret(
            z.FOCUS_OFF == z.sw_focus
            || z.SW_OFF == z.sw_on_keyboard && 0 == z.sw_keyboard
            ? z.SW_OFF
            : z.SW_ON
        );
    }
    /// <summary>
    /// Draws the caret cell at the caret position (i_on 1) or restores it in the field colours, and
    /// measures form_old for the next key. Nothing happens while editing is inactive.
    /// </summary>
    public void caret(
        int i_on // 0=off 1=on
    )
    {
        if(
            0 == z.sw_keyboard
            && z.SW_OFF == z.sw_on_keyboard
        ){
            return;
        }
        //
        string s;
        // scroll_set may shift the cell and row into the visible area. A false result means the
        // caret is off screen and nothing is drawn or measured.
        int w = column + form;
        int l = line;
        if( ! z.program_o.scroll_set(ref w,ref l)){
            return;
        }
        // The caret cell shows the whole character under it: both halves of a pair, or a base with
        // its combining marks. Its width comes from the first element.
        if(key_a.Count > unicode){
            s = string.Empty + key_a[unicode];
            if(
                Char.IsSurrogate((char)key_a[unicode]) // surrogate
                && key_a.Count > unicode + 1
            ){
                s = s + key_a[unicode + 1];
            }else{
                int i = unicode + 1;
                while(true){ // union
                    if(
                        i < key_a.Count
                        && 0 == z.kind_code((char)key_a[i])
                    ){
                        s = s + key_a[i];
                    }else{
                        break;
                    }
                    i++;
                }
            }
            form_old = z.form_length(s[0]);
        }else{
            // Past the end a blank cell is drawn, and form_old 0 marks the end position.
            s = " "; // append mouse 
            form_old = 0;
        }
        try{
            // On: black (overwrite) or dark gray (insert) background with white text. Off: the
            // field brush with black text. Drawing errors are swallowed and leave form_old already
            // updated.
            z.graphics_o.FillRectangle(
                1 != i_on ? data_o.brush_o : z.brush_ox[ ! sw_insert_b ? z.BLACK : z.DARKGRAY]
                ,z.x_font * w - z.x_font / 2 - 1 - 1
                ,z.y_font * (l - 1) - 1
                ,z.x_font * z.form_length(s[0])
                ,z.y_font - 1
            );
            z.text_renderer(
                z.graphics_o
                ,z.set_display(data_o.type2_c,s)
                ,data_o.font_o
                ,1 != i_on ? Color.Black : Color.White
                ,z.x_font * (w - 1)
                ,z.y_font * (l - 1)
                ,z.x_font * z.form_length(s[0]) + 2
                ,z.y_font - 1
            );
        }catch(Exception){
            return;
        }
        return;
    }
    public int get_unicode()
    {
        return(unicode);
    }
    public int caret_line()
    {
        return(line);
    }
    public int caret_column()
    {
        return(column);
    }
    public int caret_column_end()
    {
        return(column + data_o.length0);
    }
    public int caret_column_form()
    {
        return(column + form);
    }
    /// <summary>
    /// Width in cells of the character under the caret, or 1 at the end position.
    /// </summary>
    public int caret_length()
    {
        return(
            key_a.Count <= unicode
            ? 1
            : z.form_length(key_a[unicode].ToString())
        );
    }
    /// <summary>
    /// Binds the editor to a field and starts editing: it closes the SQL session with commit and
    /// clears any selection. It then sets overwrite mode, picks the type string, loads the text and
    /// draws the caret. The type string is type1_s unless that is blank or empty. Otherwise it is
    /// "/" for kind "SET" and "S" for others.
    /// </summary>
    public void keyboard(
        ic_data i_data_o
        ,int i_line
        ,int i_column
        ,int i_unicode
        ,int i_sw_caret_keep // 0=off 1=keep
        ,string i_kind_s
    )
    {
        z.sql_o.sql_close(z.COMMIT,1);
        key_copy_start = -1;
        line = i_line + i_data_o.line;
        column = i_column + i_data_o.column;
        data_o = i_data_o;
        sw_insert_b = false;
        type_s = !z.equal(data_o.type1_s," ",string.Empty) ? data_o.type1_s : "SET" == i_kind_s ? "/" : "S";
        set_key(
            data_o.data_s
            ,0
            ,i_sw_caret_keep
        );
        // Numeric, date and time fields are repainted at once, so the value shows in its edit
        // layout from set_key.
        if(z.equal(type_s,"+","-","D","T","E")){
            display();
        }
        z.sw_on_keyboard = z.SW_ON;
        caret();
        // The input method is switched on only for types starting with '*' or 'J' in languages
        // other than "EN".
        if("EN" != z.lang_s && z.find_char(type_s[0],"*J")){
            z.sc_o.ImeMode = ImeMode.On;
        }else{
            z.sc_o.ImeMode = ImeMode.Off;
        }
        return;
    }
    public string key()
    {
        return(z.to_string(key_a));
    }
    /// <summary>
    /// Loads i_s into the buffer, truncated to length0 elements. Unless caret keeping is requested,
    /// the caret moves to i_unicode and the widths are recomputed. Callers must set type_s and
    /// data_o first.
    /// </summary>
    public void set_key(
        string i_s
        ,int i_unicode
        ,int i_sw_caret_keep
    )
    {
        key_a.Clear();
        int i;
        if(
            z.equal(type_s,"D","T","E")
            && "Y" != z.date_ymd_s
            && 8 <= i_s.Length
        ){
            // For date types in month-first or day-first order the stored year-first value is
            // rearranged for editing. Example: "12345678" becomes "56781234" when date_ymd_s is
            // "M" and "78561234" otherwise.
            int YMD,MDY;
            if("M" == z.date_ymd_s){
                YMD = 4;
                MDY = 6;
            }else{
                YMD = 6;
                MDY = 4;
            }
            for(i = 0;2 > i;i++){
                key_a.Add(i_s[YMD++]);
            }
            for(i = 0;2 > i;i++){
                key_a.Add(i_s[MDY++]);
            }
            for(i = 0;4 > i;i++){
                key_a.Add(i_s[i]);
            }
            // Time types T and E append everything after the first eight characters unchanged, up
            // to length0.
            if(
                z.equal(type_s,"T","E")
                && 8 < i_s.Length
            ){
                for(i = 8;i_s.Length > i && data_o.length0 > i;i++){
                    key_a.Add(i_s[i]);
                }
            }
        }else{
            for(i = 0;i_s.Length > i && data_o.length0 > i;i++){
                key_a.Add(i_s[i]);
            }
        }
        w_a = new ArrayList(key_a);
        // With caret keeping on, form, unicode and form_length keep their old values even though
        // the text changed.
        if(z.SW_OFF == i_sw_caret_keep){
            form_length = z.form_length(i_s);
            unicode = i_unicode;
            if(0 == unicode){
                form = 0;
            }else{
                form = z.form_length(i_s,unicode);
            }
        }
        return;
    }
    /// <summary>
    /// Highlights the selection from key_copy_start up to the caret (one further when i_i is 1) and
    /// puts its text on the clipboard. It returns early when there is no selection or the range is
    /// empty.
    /// </summary>
    public void key_copy(
        int i_i
    )
    {
        if(
            -1 == key_copy_start
            || key_copy_start >= unicode + i_i
        ){
            return;
        }
        //
        int c_x,c_y,c_col,c_row,c_left;
        string c_s = string.Empty;
        c_col = 0;
        for(c_row = key_copy_start;c_row < unicode + i_i && c_row < key_a.Count;c_row++){
            c_s = c_s + key_a[c_row];
            c_col = c_col + z.form_length((char)key_a[c_row]);
        }
        if(string.Empty == c_s){
            return;
        }
        // Pixel position is the selection's starting cell times x_font, with half a cell of
        // offset. The width is the selected cell count times x_font.
        c_left = c_x = (column + key_copy_form - 1) * z.x_font;
        c_col = c_col * z.x_font;
        c_x = c_x + z.x_font / 2 - 1;
        c_y = (line - 1) * z.y_font;
        c_row = z.y_font - 1;
        try{
            z.graphics_o.FillRectangle(z.brush('D'),c_x - 1,c_y - 1,c_col,c_row);
            z.text_renderer(
                z.graphics_o
                ,c_s
                ,data_o.font_o
                ,Color.Black
                ,c_left
                ,c_y
                ,c_col + 2
                ,c_row 
            );
        }catch(Exception){
            return;
        }
        // The true argument asks the clipboard to keep the text after the program exits. A drawing
        // error returns before this, so nothing is copied then.
        Clipboard.SetDataObject(c_s,true);
        return;
    }
    /// <summary>
    /// Ctrl+C copies the text from the caret to the end onto the clipboard, without needing a
    /// selection.
    /// </summary>
    public void ctrl_c()
    {
        int i,w_form;
        string w_s = string.Empty;
        //
        w_form = 0;
        for(i = unicode;i < key_a.Count;i++){
            w_s = w_s + key_a[i];
            w_form = w_form + z.form_length((char)key_a[i]);
        }
        Clipboard.SetDataObject(w_s,true);
        return;
    }
}
