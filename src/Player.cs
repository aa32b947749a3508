/*
 * Drives the tilt-controlled ball. FixedUpdate pushes it with the accelerometer, collisions with
 * holes and the goal start animations, and a fall starts after 0.3 s with no collider nearby. The
 * Start, Clear, Fall and Hole coroutines share animationFlag, so only one runs at a time and tilt
 * force stops meanwhile. Fall and Hole respawn the ball at Game.instance.startPosition, then chain
 * into StartAnimation. PunipuniAnimation has its own flag and can overlap them.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
	public static Player instance;

	const float fallTime = 0.3f;
	float fallTimer = fallTime;

	public ParticleSystem touchParticle;

	public GameObject sphere;

	public SpriteRenderer sprite;
	public Sprite startSprite;
	public Sprite fallSprite;
	public Sprite clearSprite;
	Vector3 spriteDefScale;

	public GameObject punipuniLayer;

	Vector3 move;
	bool animationFlag;
	bool punipuniAnimationFlag;
	void Awake()
	{
		instance = this;
	}
	void Start() 
	{
		Input.gyro.enabled = true;
		spriteDefScale = sprite.transform.localScale;
		// The "Thankyou" scene shows the clear sprite; every other scene shows the start sprite.
		sprite.sprite = Application.loadedLevelName == "Thankyou" ? clearSprite : startSprite;
		StartCoroutine(StartAnimation());
	}

	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			touchParticle.Play();
		}
		if(Input.GetMouseButtonUp(0))
		{
			touchParticle.Stop();
		}
		if(Input.GetMouseButton(0))
		{
			touchParticle.transform.position = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(0.1f);
		}

		// Any collider within 5 units resets the timer, so a fall starts only after 0.3 s with
		// none in reach.
		fallTimer -= Time.deltaTime;
		if(Physics.CheckSphere(transform.position, 5))
		{
			fallTimer = fallTime;
		}

		if(fallTimer <= 0)
		{
			fallTimer = fallTime;
			StartCoroutine(FallAnimation());
		}
	}

	void FixedUpdate ()
	{
		if(animationFlag)
		{
			return;
		}

		// Force scales with fixedDeltaTime. At a 0.02 s step, a tilt of 0.5 on x pushes 2000 along
		// x, and the device's y tilt maps to world z.
		float speed = 200000f;
		rigidbody.AddForce(new Vector3(Input.acceleration.x * speed * Time.fixedDeltaTime, 0, Input.acceleration.y * speed * Time.fixedDeltaTime));
		
		// Rolls the visible sphere in place by 2 degrees per unit of speed per second: z motion
		// turns it around x, and x motion turns it around -z.
		sphere.transform.RotateAround(sphere.transform.position, Vector3.right, rigidbody.velocity.z * 2 * Time.fixedDeltaTime);
		sphere.transform.RotateAround(sphere.transform.position, Vector3.back, rigidbody.velocity.x * 2 * Time.fixedDeltaTime);
	}

	void OnCollisionEnter(Collision collision)
	{
		Collider collider = collision.collider;
		// These are the names Instantiate gives to clones, so only clones of templates named Hole
		// and Goal match.
		switch(collider.gameObject.name)
		{
		case "Hole(Clone)":
			StartCoroutine(HoleAnimation(collider.gameObject));
			break;
		case "Goal(Clone)":
			StartCoroutine(ClearAnimation());
			StartCoroutine(Game.instance.ClearAnimation());
			break;
		}

		StartCoroutine(PunipuniAnimation(collider.transform.position));
	}

	IEnumerator StartAnimation()
	{
		// Exiting when another animation holds the flag keeps two of them from fighting over the
		// sprite and velocity.
		if(animationFlag)
		{
			yield break;
		}
		animationFlag = true;

		rigidbody.velocity = Vector3.zero;

		sprite.transform.localScale = spriteDefScale;
		sprite.gameObject.SetActive(true);
		sphere.gameObject.SetActive(false);

		float timer = 0.5f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			// The timer runs from 0.5 to 0, so the sine peaks at timer 0.25. There it adds (-30,
			// 30, 0) to the default scale, and it returns to the default at both ends.
			sprite.transform.localScale = spriteDefScale + new Vector3(-30, 30, 0) * Mathf.Sin(timer / 0.5f * Mathf.PI);

			yield return null;
		}

		sphere.gameObject.SetActive(true);
		sprite.gameObject.SetActive(false);

		timer = 0.5f;
		Vector3 scaleMove = Vector3.zero;
		punipuniLayer.transform.localScale = new Vector3(1.5f, 1, 0.5f);
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			// Springs the layer from (1.5, 1, 0.5) back to one. Each frame the velocity gains 10%
			// of the gap and keeps 80%.
			scaleMove += (Vector3.one - punipuniLayer.transform.localScale) * 0.1f;
			punipuniLayer.transform.localScale += scaleMove;

			scaleMove *= 0.8f;

			yield return null;
		}
		punipuniLayer.transform.localScale = Vector3.one;

		animationFlag = false;
	}

	IEnumerator ClearAnimation()
	{
		if(animationFlag)
		{
			yield break;
		}
		animationFlag = true;
		
		rigidbody.velocity = Vector3.zero;

		// Wraps to 0 after the last stage. With 11 stages, index 10 becomes 0 and loads "Thankyou".
		Save.data.stageIndex ++;
		Save.data.stageIndex %= StageData.data.Count;

		sprite.sprite = clearSprite;
		sprite.transform.localScale = spriteDefScale;

		sprite.gameObject.SetActive(true);
		sphere.gameObject.SetActive(false);

		float timer = 2f;
		Vector3 scaleMove = Vector3.zero;

		sprite.transform.localScale = spriteDefScale + new Vector3(60, -60, 0);

		while(timer > 0)
		{
			timer -= Time.deltaTime;

			scaleMove += (spriteDefScale - sprite.transform.localScale) * 0.1f;
			sprite.transform.localScale += scaleMove;

			scaleMove *= 0.9f;

			yield return null;
		}
		sprite.transform.localScale = spriteDefScale;

		animationFlag = false;

		// An index of 0 after the wrap above loads "Thankyou"; any other index reloads Game with
		// the new stage.
		Application.LoadLevel(Save.data.stageIndex == 0 ? "Thankyou" : "Game");
	}

	IEnumerator FallAnimation()
	{
		if(animationFlag)
		{
			yield break;
		}
		animationFlag = true;

		sprite.sprite = fallSprite;
		sprite.transform.localScale = spriteDefScale;

		sprite.gameObject.SetActive(true);
		sphere.gameObject.SetActive(false);

		float timer = 1f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			// Velocity is zeroed every frame so physics cannot move the ball while the sprite
			// shrinks by 5% per frame.
			rigidbody.velocity = Vector3.zero;
			sprite.transform.localScale += (Vector3.zero - sprite.transform.localScale) * 0.05f;

			yield return null;
		}

		// Game stores startPosition in its own local space, and the ball is parented there, so the
		// local position matches it.
		transform.localPosition = Game.instance.startPosition;
		sprite.transform.localScale = spriteDefScale * 5;

		timer = 0.5f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			sprite.transform.localScale += (spriteDefScale - sprite.transform.localScale) * 0.2f;
			rigidbody.velocity = Vector3.zero;

			yield return null;
		}
		sprite.transform.localScale = spriteDefScale;

		// The flag must be cleared first, or StartAnimation would find it set and exit at once.
		animationFlag = false;

		StartCoroutine(StartAnimation());
	}

	IEnumerator HoleAnimation(GameObject hole)
	{
		if(animationFlag)
		{
			yield break;
		}
		animationFlag = true;
		
		// The hole's SphereCollider stays off for the whole animation and is turned back on just
		// before the flag clears. A hole without that component would throw here.
		SphereCollider holeCollider = hole.gameObject.GetComponent<SphereCollider>();
		holeCollider.enabled = false;

		sprite.sprite = fallSprite;
		sprite.transform.localScale = spriteDefScale;

		sprite.gameObject.SetActive(true);
		sphere.gameObject.SetActive(false);

		float timer = 1f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			
			rigidbody.velocity = Vector3.zero;
			sprite.transform.localScale += (Vector3.zero - sprite.transform.localScale) * 0.05f;
			transform.position += (hole.transform.position - transform.position) * 0.1f;
			
			yield return null;
		}

		transform.localPosition = Game.instance.startPosition;
		sprite.transform.localScale = spriteDefScale * 5;

		timer = 0.5f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			sprite.transform.localScale += (spriteDefScale - sprite.transform.localScale) * 0.2f;
			rigidbody.velocity = Vector3.zero;

			yield return null;
		}
		sprite.transform.localScale = spriteDefScale;

		holeCollider.enabled = true;
		animationFlag = false;
		
		StartCoroutine(StartAnimation());
	}

	IEnumerator PunipuniAnimation(Vector3 hitPosition)
	{
		if(punipuniAnimationFlag)
		{
			yield break;
		}

		// xFlag is true when the contact lies farther away along x than along z. The squash runs
		// only if the ball's faster velocity axis is the same one.
		bool xFlag = Mathf.Abs(hitPosition.x - transform.position.x) > Mathf.Abs(hitPosition.z - transform.position.z);

		if(xFlag != Mathf.Abs(rigidbody.velocity.x) > Mathf.Abs(rigidbody.velocity.z))
		{
			yield break;
		}
		punipuniAnimationFlag = true;

		// For example, a speed of 100 into an x contact gives (0.9, 1, 1.1), which narrows x and
		// widens z.
		Vector3 aimScale = Vector3.one + (xFlag ? new Vector3(-0.1f, 0, 0.1f) : new Vector3(0.1f, 0, -0.1f)) * (rigidbody.velocity.magnitude) * 0.01f;

		// Halves the gap to aimScale each frame until it is within 0.01, then springs back to one
		// with 0.9 damping.
		while((aimScale - punipuniLayer.transform.localScale).magnitude > 0.01f)
		{
			punipuniLayer.transform.localScale += (aimScale - punipuniLayer.transform.localScale) * 0.5f;
			yield return null;
		}

		Vector3 move = Vector3.zero;
		float timer = 0.5f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;

			move += (Vector3.one - punipuniLayer.transform.localScale) * 0.1f;
			punipuniLayer.transform.localScale += move;
			move *= 0.9f;

			yield return null;
		}
		
		punipuniLayer.transform.localScale = Vector3.one;
		punipuniAnimationFlag = false;
	}
}
