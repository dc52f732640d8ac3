/*
 * Moves a small physics minion that hops around its parent Enemigo and lobs projectiles at
 * forceToEnemy. FixedUpdate runs a countdown that starts each hop, keeps the minion within 15
 * units of its parent, and starts one Attack chain once the parent's shouldAttack is set. When the
 * minion loses its parent, it is flung by a random force, may play a death sound and is destroyed
 * 2 to 4 seconds later. Movimiento aims and sets the forces, waits half a second, then applies
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LittleEnemy : MonoBehaviour
{
    public Rigidbody rigidbodyE;
    public GameObject forceToFather;
    public GameObject forceToEnemy;
    public MeshRenderer meshRenderer;

    public GameObject attackBall;

    public AudioSource[] moveSFX, dieSFX;

    public float forwardForce;
    public float upForce;

    public float timeBetween;

    public bool isAttacking;
    public bool isNull;

    
    void Awake()
    {
        isNull = false;
        // The colour is a random red between 0.5 and 1, no green and a little blue between 0 and
        // 0.2.
        Color randomColor = new Color(Random.Range(0.5f,1f), 0, Random.Range(0f, 0.2f));
        meshRenderer.material.color = randomColor;
        isAttacking = false;
        // The parent is read at Awake, so the minion must be spawned as a child or this line
        // throws.
        forceToFather = this.gameObject.transform.parent.gameObject;
        choosePos();
    }

    private Vector3 up ;
    private Vector3 randomV ;

    public void choosePos() 
    {
        up = new Vector3(0, 5, 0);
        // Integer Random.Range gives -3 to 2 on x and z, so the spawn point shifts up 5 and by a
        // small uneven offset.
        randomV = new Vector3(Random.Range(-3, 3), 0, Random.Range(-3, 3));

        this.transform.position = this.transform.position + up + randomV;
    }

    public void FixedUpdate()
    {
        // Unity reports a destroyed parent as null, and a time scale of 0 pauses all hopping and
        // attacking.
        if (forceToFather != null && Time.timeScale > 0)
        {
            if (timeBetween <= 0)
            {
                // The countdown is in FixedUpdate steps: a draw of 15 starts the next hop 15 steps
                // later, and draws run 15 to 79.
                timeBetween = Random.Range(15, 80);
                StartCoroutine(Movimiento());
            }
            if (timeBetween > 0)
            {
                timeBetween--;
            }
            // A minion more than 15 units from its parent is removed.
            if(Vector3.Distance(this.gameObject.transform.position, forceToFather.transform.position) > 15)
            {
                Destroy(this.gameObject);
            }

            if(forceToFather.GetComponent<Enemigo>().shouldAttack && !isAttacking)
            {
                // Set once and never cleared, so only one Attack chain starts; Attack reschedules
                // itself.
                isAttacking = true;
                Invoke("Attack", Random.Range(0,10f));
            }
        }   
        
        // Runs once, when the parent is gone; isNull blocks a repeat.
        if(this.transform.parent == null && !isNull)
        {
            isNull = true;
            rigidbodyE.AddRelativeForce(new Vector3(Random.Range(-350f, 350f), Random.Range(300f, 800f), Random.Range(-350f, 350f)));
            rigidbodyE.freezeRotation = false;
            Invoke("playSoundDeath", Random.Range(0,1.2f));
            Invoke("Death", Random.Range(2, 4f));
        }
    }

    public void playSoundDeath() 
    {
        // Integer draws 0 to 4 pass when below 2, a 2 in 5 chance; the index runs 0 to 6, so
        // dieSFX needs seven entries.
        if (Random.Range(0, 5) < (2))
        {
            dieSFX[Random.Range(0, 7)].Play();
        }
    }

    public void Death()
    {
        Destroy(this.gameObject);
    }




    public IEnumerator Movimiento()
    {
                

        if(this.gameObject.transform.parent != null && forceToFather != null && this.gameObject != null && Time.timeScale > 0)
        {
            // The draw runs 0 to 29 and a hop sound plays below 3, a 1 in 10 chance; moveSFX needs
            // nine entries for indices 0 to 8.
            int shouldPlaySound = Random.Range(0, 30);

            Vector3 offset = new Vector3(Random.Range(-2f, 2f), 1f, Random.Range(-2f, 2f));
            // Draws of 3 or 4 out of 0 to 4, while within 6 of the parent, jump toward
            // forceToEnemy; otherwise the minion aims back at its parent. Example: 4 units from
            // the parent, a jump home gets a forward force of 40 to 60.
            if (Random.Range(0,5) >= 3 && Vector3.Distance(gameObject.transform.position, forceToFather.transform.position) < 6f)
            {
                this.transform.LookAt(forceToEnemy.transform.position + offset);
                forwardForce = Vector3.Distance(this.gameObject.transform.position, forceToEnemy.transform.position) * Random.Range(3, 6.5f);
                
            }
            else
            {
                this.transform.LookAt(forceToFather.transform.position + offset * 1.5f);
                forwardForce = Vector3.Distance(this.gameObject.transform.position, forceToFather.transform.position) * Random.Range(10, 15f);
            }
            yield return new WaitForSeconds(0.5f);


            // While parented, the up force is recomputed from the current distance; otherwise the
            // previous value is reused.
            if (this.gameObject.transform.parent != null)
            {
                upForce = Vector3.Distance(this.gameObject.transform.position, forceToFather.transform.position) * Random.Range(20, 25);
            }


            rigidbodyE.AddForce(Vector3.up * upForce);
            rigidbodyE.AddRelativeForce(Vector3.forward * forwardForce);

            if (shouldPlaySound < 3)
            {
                moveSFX[Random.Range(0, 9)].Play();
            }
        }

    }

    /// <summary>
    /// Fires only while the minion is parented, the parent allows attacks and the enemy is within
    /// 30 units; when any check fails no new Invoke is made, so the chain ends for good.
    /// </summary>
    public void Attack()
    {
        if (this.transform.parent != null && this.gameObject != null && this.transform.parent.GetComponent<Enemigo>().canAttack
            && Vector3.Distance(this.transform.position, forceToEnemy.transform.position) < 30)
        {
            GameObject bola = Instantiate(attackBall, new Vector3(this.transform.position.x, this.transform.position.y + 4, this.transform.position.z), Quaternion.identity);
            bola.GetComponent<ProjectileFire>().Fire();      
            Invoke("Attack", Random.Range(8f,25f));
        }
    }
}
