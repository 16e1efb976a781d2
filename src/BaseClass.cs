using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of most scripts: shortcuts to the components of its own object, null where absent.
/// They are read on first use; Cache reads them again (Spawnable calls it on a fresh copy).
/// </summary>
public class BaseClass : MonoBehaviour {
	private bool cached;
	private GameObject _gc;
	private Transform _tc;
	private SpriteRenderer _sc;
	private Animator _anim;
	private BoxCollider2D _bcc2d;
	private Collider2D _cc2d;
	private Text _txt;

	public GameObject gc { get { if (!cached) Cache(); return _gc; } }
	public Transform tc { get { if (!cached) Cache(); return _tc; } }
	public SpriteRenderer sc { get { if (!cached) Cache(); return _sc; } }
	public Animator anim { get { if (!cached) Cache(); return _anim; } }
	public BoxCollider2D bcc2d { get { if (!cached) Cache(); return _bcc2d; } }
	public Collider2D cc2d { get { if (!cached) Cache(); return _cc2d; } }
	public Text txt { get { if (!cached) Cache(); return _txt; } }

	public void Cache() {
		_gc = gameObject;
		_tc = transform;
		_sc = GetComponent<SpriteRenderer>();
		_anim = GetComponent<Animator>();
		_bcc2d = GetComponent<BoxCollider2D>();
		_cc2d = GetComponent<Collider2D>();
		_txt = GetComponent<Text>();
		cached = true;
	}
}
