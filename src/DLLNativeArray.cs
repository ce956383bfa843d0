/// <summary>
/// Created and bound with the other wrappers. Nothing in this project calls it, so it binds nothing.
/// </summary>
public class DLLNativeArray : DLLClass {
  public DLLNativeArray() {
  }

  public override void ConnectFunction( BaseDllPack dll ) {
  }
}
