/// <summary>
/// Created and bound with the other wrappers. Nothing in this project calls it, so it binds nothing.
/// </summary>
public class DLLTJSParamAccess : DLLClass {
  public DLLTJSParamAccess() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
  }
}
