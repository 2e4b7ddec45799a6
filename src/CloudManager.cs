using UnityEngine;

public class CloudManager : MonoBehaviour {

    //雲のtexture。透明度をループさせる。
    public UITexture cloudTexture1;
    public UITexture cloudTexture2;
    public UITexture cloudTexture3;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public void Init() {
        // All three cloud layers share the map_object texture. Each is null if the images have not
        // loaded yet.
        cloudTexture1.mainTexture = BossBattlePage.GetTexture("map_object");
        cloudTexture2.mainTexture = BossBattlePage.GetTexture("map_object");
        cloudTexture3.mainTexture = BossBattlePage.GetTexture("map_object");
    }
}
