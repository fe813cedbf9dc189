/// <summary>
/// The lock tile; it opens when every KeyBlock is on the path (KeyBlock.KeyCheck).
/// </summary>
public class LockBlock : BaseBlock
{
    public static LockBlock Inst;

    private void Awake()
    {
        Inst = this;
        ConnectCheck.Lock = this.transform;
    }
}
