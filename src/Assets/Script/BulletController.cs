/*
 * Moves the bullet left by speed per second each frame and destroys it once x drops below 0; on a
 * trigger it calls Attack on the other object's MonsterController, puts a shotEffect under canvas
 * and destroys itself.
 */
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public GameObject shotEffect;
    public GameObject canvas;
    [SerializeField]
    private float speed = 1000f;

    void Update()
    {
        // 몬스터가 오는 왼쪽으로 날아감
        transform.Translate(Vector2.left * speed * Time.deltaTime);

        // 화면 밖으로 나가면 삭제
        if (transform.position.x < 0)
        {
            Destroy(gameObject);
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        other.GetComponent<MonsterController>().Attack();

        GameObject effect = Instantiate(shotEffect, other.transform.position, Quaternion.identity);
        effect.transform.SetParent(canvas.transform);

        Destroy(gameObject);
    }
}
