// Stand-in for the EasyJoystick asset, not the asset: Game only holds a field of it.
public class EasyJoystick : UnityEngine.MonoBehaviour
{
}
