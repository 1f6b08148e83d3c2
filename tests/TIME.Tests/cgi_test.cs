using System;
using System.IO;
using Xunit;

// A web job behind the licence check (time_app.cgi): the request in the environment and on
// standard input, the page on standard output.
public class cgi_test
{
    static string request(string i_pathinfo_s, string i_method_s, string i_query_s, string i_body_s)
    {
        Environment.SetEnvironmentVariable("REQUEST_METHOD", i_method_s);
        Environment.SetEnvironmentVariable("QUERY_STRING", i_query_s);
        Environment.SetEnvironmentVariable("CONTENT_LENGTH", i_body_s?.Length.ToString());
        TextReader in_o = Console.In;
        Console.SetIn(new StringReader(i_body_s ?? ""));
        try { return time_app.stdout(() => new time_app().cgi(i_pathinfo_s)); }
        finally { Console.SetIn(in_o); }
    }

    [Fact]
    public void post_request_runs_its_job_and_writes_the_page()
    {
        time_app.steps("ABCD8059", "OUTPUT", "=HEAD{<title>?#name?</title>};BODY{<p>?#name?</p>};MESSAGE{?#NAME?};");
        string page_s = request("/cgi-bin/time/real_EN_ABCD805901.html", "POST", null, "name=A%26B+%3Cc%3E&x=1");
        Assert.StartsWith("Content-Type: text/html;\n\n<!DOCTYPE HTML", page_s);
        Assert.Contains(".purple,.PURPLE{", page_s);
        Assert.EndsWith("--></style>\n<title>A&B <c></title>\n</head><body>\n<p>A&B <c></p>\n</body></html>\n", page_s);
        Assert.Equal("START ABCD805901 Step 01|ABCD805901 A&B <c>|STOP ABCD805901 Step 01|END ABCD805901 ONE", time_app.log("ABCD8059"));
    }

    // A GET without QUERY_STRING is a request with no fields.
    [Fact]
    public void get_request_reads_the_query_string_and_none_is_empty()
    {
        time_app.steps("ABCD8059", "OUTPUT", "=BODY{<p>[?#name?]</p>};");
        Assert.EndsWith("<p>[q]</p>\n</body></html>\n", request("/real_EN_ABCD805901.html", "GET", "name=q", null));
        Assert.EndsWith("<p>[]</p>\n</body></html>\n", request("/real_EN_ABCD805901.html", "GET", null, null));
    }

    [Fact]
    public void bad_request_aborts_with_the_error_escaped_on_the_page()
    {
        time_app.steps("ABCD8059", "OUTPUT", "=BODY{<p>ran</p>};");
        string page_s = request("/real_EN_ABCD805901.html", "GET", "<b>&name=q", null);
        Assert.EndsWith("--></style>\n</head><body>\n<p class=\"red\">NAME=VALUE[&lt;b&gt;] </p>\n</body></html>\n", page_s);
        Assert.Null(time_app.log("ABCD8059"));
    }
}
