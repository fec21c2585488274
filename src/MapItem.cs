/*
 * Pickup dropped into the world: Init places it and launches it with a random upward impulse. The
 * WaitGrounded coroutine waits for the flight to start and end, then 0.5 s more. It marks the item
 * grounded and turns gravity off. From then on Update puts id and num into the team bag and
 * destroys the item once the team reports a nearby player. While the 数据_极北碑解锁 event is present,
 * JBPDetect pulls the item toward a player found by GetJBPPlayer. OnTeamEquipChanged starts or
 * stops that pull to follow the event.
 */
using UnityEngine;
using System.Collections;

public class MapItem : MonoBehaviour {
    public int id{ get; set;}
    public int num{ get; set;}

    Rigidbody _r;
    Transform _t;
    Coroutine _jbpdetect;

    // Use this for initialization
    //初始化物件 
    public void Init(Vector3 v, int id, int num){
        this.id = id;
        this.num = num;
        _t = transform;
        _t.position = v;
        _isGrounded = false;
        _r = GetComponent<Rigidbody>();
        // Horizontal components are random in -4 to 4, vertical is always 14, so items scatter in
        // a fan around the drop point.
        Vector3 rforce = new Vector3(UnityEngine.Random.Range(-4f,4f),14f,UnityEngine.Random.Range(-4f,4f));
        _r.AddForce(rforce, ForceMode.Impulse);
        StartCoroutine(WaitGrounded());
    }

    private bool _isGrounded;
	// Update is called once per frame
	void Update () {
        if(_isGrounded){
            Player player = Singleton<Team>.Get.GetCloserPlayer(_t.position, 0.8f, 1.7f);
            //如果有玩家存在
            if(player){
                Singleton<Team>.Get.bag.Insert(id, num, Bag.Resean.拾取);
                Destroy(gameObject);
            }
        }
	}
    public void OnTeamEquipChanged(){
        if(ResMgr.gevent.Contains(UIEvent.数据_极北碑解锁)){
            // The stored handle prevents a second pull coroutine, and lets the pull be stopped
            // when the event goes away.
            if(_jbpdetect == null){
                _jbpdetect = StartCoroutine(JBPDetect());
            }
        } else if(_jbpdetect != null){
            StopCoroutine(_jbpdetect);
            _jbpdetect = null;
        }
    }
    //等待飞
    IEnumerator WaitGrounded() {
        //没有飞之前一直在循环
        while (_r.velocity == Vector3.zero) {
            yield return null;
        }
        //飞行完毕，到了地面变成速度为零
        while (_r.velocity != Vector3.zero) {
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);
        _isGrounded = true;
        _r.useGravity = false;
        // Starts the pull here if the event was already present while the item was still flying.
        if(_jbpdetect == null && ResMgr.gevent.Contains(UIEvent.数据_极北碑解锁)){
            _jbpdetect = StartCoroutine(JBPDetect());
        }
    }
    IEnumerator JBPDetect() {
        while (true) {
            Player p = Singleton<Team>.Get.GetJBPPlayer(_t.position, 6f, 1.7f);
            if(p){
                // Sets velocity directly to 10 units per second toward the player every frame it
                // finds one; gravity is already off by this point.
                _r.velocity = (p.myTr.position - _t.position).normalized*10;
            }
            yield return null;
        }
    }
}
