// ic_password.cs:

internal class ic_password {
  public ic_password() {}
};
