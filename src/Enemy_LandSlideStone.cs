/*
 * A group of stones that collapses after the player touches it. Each child stone forwards its
 * collisions here. A counted touch paints that stone bad and advances m_BadIndex through
 * UpdateLandSlideStone. The first step shows the warning and schedules the next step 5 s later.
 * The second step schedules INVOKE_BadAllStones, which drops every stone, kills a player still
 * touching, and destroys the group after 2 s.
 */
using UnityEngine;

public class Enemy_LandSlideStone : MonoBehaviour
{
	[SerializeField]
	private Color m_BadColor;

    [SerializeField]
    private Rigidbody2D[] m_Rigidbody2Ds = new Rigidbody2D[2];
    /// <summary>
    /// Counts UpdateLandSlideStone calls: 0 gives the first warning, 1 schedules the collapse, and
    /// later values only play the sound.
    /// </summary>
    private int m_BadIndex;
    private bool m_PlayerStay;
    private bool m_Wait;

    void INVOKE_Wait()
    {
        m_Wait = false;
    }

    public void OnChildCollisionEnter2D(Collision2D col,GameObject sourceObject)
    {
        if (!col.transform.tag.Equals("Player")) return;
        m_PlayerStay = true;
        // m_Wait ignores touches and the warning's hiding for 0.6 s after each counted touch.
        if (m_Wait) return;
        m_Wait = true;
        // The touched stone is found by the number after the first '_' in its name, so a child
        // named Stone_1 maps to index 1. A name without that part throws.
        m_Rigidbody2Ds[int.Parse(sourceObject.name.Split(new char[] { '_' })[1])].GetComponent<SpriteRenderer>().color = m_BadColor;
        CancelInvoke("INVOKE_Wait");
        Invoke("INVOKE_Wait", 0.6f);
        UpdateLandSlideStone();
        // Touching again after the collapse has been scheduled kills at once; this touch's own
        // count makes it 2 when the touch itself schedules it.
        if(m_BadIndex > 2)
        {
            PlayerController.Instance.KillPlayer(true);
        }
    }

    public void OnChildCollisionExit2D(Collision2D col)
    {
        if (!col.transform.tag.Equals("Player")) return;
        m_PlayerStay = false;
        if (m_Wait) return;
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel_Hide");
    }

    public void UpdateLandSlideStone()
    {
        GlobalManager.Play2DAudioClips(AssetManager.Instance.m_AudioClips[5]);
        // After a first touch, the 5 s timer normally runs case 1, but a second counted touch
        // reaches it sooner.
        switch (m_BadIndex)
        {
            case 0:
                // Integer Random.Range excludes the upper bound, so this paints index 0, 1 or 2.
                m_Rigidbody2Ds[Random.Range(0, 3)].GetComponent<SpriteRenderer>().color = m_BadColor;
                LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel");
                Invoke("UpdateLandSlideStone", 5.0f);
                break;
            case 1:
                    Invoke("INVOKE_BadAllStones", 0.3f);
                break;
        }
        m_BadIndex++;
    }

    void INVOKE_BadAllStones()
    {
        m_Rigidbody2Ds[0].GetComponent<PolygonCollider2D>().enabled = false;
        for (int i = 0; i < m_Rigidbody2Ds.Length; i++)
        {
            m_Rigidbody2Ds[i].bodyType = RigidbodyType2D.Dynamic;
            // AddForce without a mode uses ForceMode2D.Force, so these 400 and 800 pushes act for
            // one physics step, not as impulses.
            m_Rigidbody2Ds[i].AddForce(-Vector2.right * 400.0f);
            m_Rigidbody2Ds[i].AddForce(-Vector2.up * 800.0f);
			m_Rigidbody2Ds[i].GetComponent<SpriteRenderer>().color = m_BadColor;
		}
		// m_PlayerStay holds while the player touches a stone.
		if (m_PlayerStay)
        {
            PlayerController.Instance.KillPlayer(true);
        }
        LevelManager.Instance.m_WarningPanelAnimator.Play("WarningPanel_Hide");
        Destroy(gameObject, 2.0f);
    }
}
