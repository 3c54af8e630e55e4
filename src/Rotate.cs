/// <summary>
/// Spins its transform by rotateSpeed degrees per second each frame; on every enable it first adds
/// a random fraction of randomEnableOffset, a step skipped when that offset is zero.
/// </summary>
public class Rotate : UnityEngine.MonoBehaviour {
    public UnityEngine.Vector3 rotateSpeed;
    public UnityEngine.Vector3 randomEnableOffset;

    public Rotate() { }

    public void OnEnable() {
        if (randomEnableOffset.sqrMagnitude > 0.0f) {
            this.transform.Rotate(UnityEngine.Random.Range(0f, 1f) * randomEnableOffset);
        }
    }

    void Update() {
        transform.Rotate(rotateSpeed * UnityEngine.Time.deltaTime);
    }
}
