public static class ic_version {
  public static bool version(string i_s, string[] i_arg_sx) {
    return true;
  }
  public readonly static int version1 = 6;
  public readonly static int version2 = 0;
};
