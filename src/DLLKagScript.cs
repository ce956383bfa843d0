/// <summary>
/// Created and bound with the other wrappers. Nothing in this project calls it, so it binds nothing.
/// </summary>
public class DLLKagScript : DLLClass {
  public DLLKagScript() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
  }
}
