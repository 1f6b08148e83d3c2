/*
 * Checks the version records of the setup data before a run: after z.init_sw and z.init_fix
 * succeed, the current program looks up ZZZZ_VERSION1 and, for most jobs, ZZZZ_VERSION2 in
 * z.fix_a. Each failure sets z.err_s and returns false, and true means every check passed.
 */
#pragma warning disable 0168
using System.Data.OleDb;
using System.Net.Sockets;
using System.Net.Mail;
using System.Management;
using System.Windows.Forms;
public partial class ic_program {
    public bool read_etc() {
        int k=0,version=0;
        ic_data data_o=new ic_data();
        if(!z.init_sw()) return false;
        if(!z.init_fix()) return false;
        if(!z.program_o
                    .find_name(ref k,ref data_o,
                               "ZZZZ_VERSION1",z.fix_a)) {
            z.err_s="@ZZZZ_VERSION1 NOT FOUND"; return false;
        }
        if(!z.to_int(ref version,data_o.data_s,'+')) {
            z.err_s="@ZZZZ_VERSION1 NOT NUMERIC"; return false;
        }
        // VERSION1 must equal ic_version.version1 exactly.
        if(version!=ic_version.version1) {
            z.err_s="@ZZZZ_VERSION1("+version+") != "
                   +ic_version.version1+" UNMATCH";
            return false;
        }
// The four listed jobs skip the VERSION2 check.
if(z.job_s!="ZZZZ010511" &&
   z.job_s!="ZZZZ010531" &&
   z.job_s!="ZZZZ010121" &&
   z.job_s!="ZZZZ010137") {
        if(!z
           .program_o
           .find_name(ref k,ref data_o,
                       "ZZZZ_VERSION2",z.fix_a)) 
        {
            z.err_s="@ZZZZ_VERSION2 NOT FOUND"; return false;
        }
        if(!z.to_int(ref version,data_o.data_s,'+')) {
            z.err_s="@ZZZZ_VERSION2 NOT NUMERIC"; return false;
        }
        // Only a newer value fails: with version2 at 5, a stored 4 or 5 passes and 6 fails.
        if(version>ic_version.version2) {
            z.err_s="@ZZZZ_VERSION2("+version+") > "
                   +ic_version.version2
                   +"OLD VERSION"
                   +"(ZZZZ010121,ZZZZ010137,ZZZZ010511,ZZZZ010531 OK)";
            return false;
        }
}
        return true;
    }
}
