using System;
using System.IO;
using Xunit;

// File commands in file mode: paths are the script's own (CHANGE_DIR sets the folder), except
// ERASE_FILE, which erases under the program's working folder /home/I/TMP.
public class file_test
{
    const string DIR = "/home/I/TMP/SCRIPT_FILES";

    [Fact]
    public void write_copy_read_list_and_erase_and_a_missing_file_reported()
    {
        if (Directory.Exists(DIR)) Directory.Delete(DIR, true);
        ic_z z = script.z('F');
        Assert.True(0 == script.run(z, "MAKE_DIR{" + DIR + "/SUB};CHANGE_DIR{" + DIR + "};\n"
            + "WRITE1_OPEN{A.CSV}{OT}{UTF-8};WRITE1{'x,1','y'};WRITE1{'z','w'};WRITE1_CLOSE{};\n"
            + "WRITE2_OPEN{B.TXT}{}{};WRITE2{'t1','t2'};WRITE2_CLOSE{};COPY_FILE{SUB/C.CSV}{A.CSV};\n"
            + "READ1_OPEN{SUB/C.CSV}{UTF-8};\nL1:READ1_NEXT{WA,WB}JUMP{E1};SET{WR+=WA+'|'+WB+';'};BACK{L1};\nE1:READ1_CLOSE{};\n"
            + "READ2_OPEN{B.TXT}{};READ2_NEXT{WT1,WT2};READ2_CLOSE{};\n"
            + "SET{WI='-'};IF_FILE{B.TXT}SET{WI+='B'};IF_FILE{NONE.TXT}SET{WI+='N'};\n"
            + "DIR{" + DIR + "/SUB};DIR_NEXT{WN,WD};DIR_DIR{" + DIR + "};DIR_DIR_NEXT{WS};\n"
            + "WRITE1_OPEN{D.TXT}{}{};WRITE1{WR,WT1,WT2,WI,WN,WS};WRITE1_CLOSE{};\n"
            + "ERASE_FILE{SCRIPT_FILES/B.TXT};CHANGE_DIR{};"), z.err_s + " " + z.err3_s);
        Assert.Equal("x,1|y;z|w;\tt1\tt2\t-B\tC.CSV\tSUB", File.ReadAllText(DIR + "/D.TXT").Trim());
        Assert.Equal("\"x,1\",y\nz,w\n", File.ReadAllText(DIR + "/SUB/C.CSV"));
        Assert.False(File.Exists(DIR + "/B.TXT"));
        Assert.Equal("/home/I/TMP", Directory.GetCurrentDirectory());

        Assert.Equal(1, script.run(z, "READ1_OPEN{" + DIR + "/NONE.CSV}{};"));
        Assert.StartsWith("read(" + DIR + "/NONE.CSV)", z.err_s);
    }
}
