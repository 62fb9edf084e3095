using UnityEngine;

/// <summary>
/// A shot: flies from the character along its direction, clears the first barrier it meets, and goes back to the
/// pool off screen.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float speed = 10f;
    private Vector2 direction;

    public void Shoot(Vector2 direction)
    {
        this.direction = direction.normalized;
        transform.position = MngPlay.mng.ui.character.transform.position;
        gameObject.SetActive(true);
    }

    private void FixedUpdate()
    {
        transform.position = transform.position + (Vector3)(direction * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Barrier")
        {
            ParticleSystem p = MngPlay.mng.pool.GetDieEnemyEffect();
            p.transform.position = col.transform.position;
            p.gameObject.SetActive(true);
            p.Play();
            col.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void OnBecameInvisible()
    {
        gameObject.SetActive(false);
    }
}
