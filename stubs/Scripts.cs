// Stand-ins for the scene's other scripts, not in this code: the player (FPSPlayer, FPSRigidBodyWalker), the enemy
// (CharacterDamage, AI) and the ad services (AdsManager counts the interstitials it would show; AplovinAd).
using UnityEngine;
using UnityEngine.Events;

public class FPSPlayer : MonoBehaviour { public float hitPoints = 100; }
public class FPSRigidBodyWalker : MonoBehaviour { }
public class CharacterDamage : MonoBehaviour { public UnityEvent onDie = new UnityEvent(); }
public class AI : MonoBehaviour { public bool standWatch = true, followPlayer; }

public class AdsManager : MonoBehaviour {
	public static AdsManager instance;
	public int shown;
	public void ShowInterstitial() => shown++;
}

public class AplovinAd : MonoBehaviour {
	public static AplovinAd instance;
	public GameObject fpsMainPlayer;
}
