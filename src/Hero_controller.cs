/*
 * Holds one hero's id and level and feeds the id into its child Animator and its shoot component
 * at start. It also offers a playercq tint by id, self-destruction and a short blinking effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Hero_controller : MonoBehaviour
{
    internal Animator myAnimator;
    public int heroID;
    public int heroLv;
    public GameObject GoTrophies;
    public Renderer SpineRenderer;
    private void Start()
    {
        // heroID must already be set when Start runs; HeroSystem assigns it right after
        // Instantiate returns, which is before this object's first Start.
        myAnimator = GetComponentInChildren<Animator>();
        myAnimator.SetFloat("ID", heroID);
        GetComponent<shoot>().gunID = heroID;
    }
    public void SetHeadColor(int heroID)
    {
        // The parameter shadows the heroID field, and ids outside 1–5 leave the playercq tint as
        // it was.
        switch (heroID)
        {
            case 1:
                ColorUtility.TryParseHtmlString("#FFD100", out Color _color1);/*  #FFD100  */
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color1;
                break;

            case 2:
                ColorUtility.TryParseHtmlString("#1DBDF3", out Color _color2);/*  #1DBDF3  */
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color2;
                break;
            case 3:
                ColorUtility.TryParseHtmlString("#C05DF5", out Color _color3);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color3;
                break;
            case 4:
                ColorUtility.TryParseHtmlString("#FC2500", out Color _color4);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color4;
                break;
            case 5:
                ColorUtility.TryParseHtmlString("#25D12B", out Color _color5);/*  #25D12B  */
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color5;
                break;
        }
    }

    public void heroDead()
    {
        Destroy(gameObject);
    }
    public void NowInvincible02()
    {
        StartCoroutine(NowInvincible02Coroutine());
    }

    IEnumerator NowInvincible02Coroutine()
    {
        // Three cycles of alpha 0.05, 0.25 and 0.42, each held 0.1 s, so the blink lasts 0.9 s
        // before the skeleton returns to full opacity.
        for (int i = 3; i > 0; i--)
        {
            var fade = new Color(1, 1, 1, 0.05f);
            // The tint goes through the SkeletonMecanim on the Animator's own object, so that
            // object must carry one.
            myAnimator.GetComponent<Spine.Unity.SkeletonMecanim>().Skeleton.SetColor(fade);
            yield return new WaitForSeconds(.1f);
            fade = new Color(1, 1, 1, 0.25f);
            myAnimator.GetComponent<Spine.Unity.SkeletonMecanim>().Skeleton.SetColor(fade);
            yield return new WaitForSeconds(.1f);
            fade = new Color(1, 1, 1, 0.42f);
            myAnimator.GetComponent<Spine.Unity.SkeletonMecanim>().Skeleton.SetColor(fade);
            yield return new WaitForSeconds(.1f);
        }
        myAnimator.GetComponent<Spine.Unity.SkeletonMecanim>().Skeleton.SetColor(new Color(1, 1, 1, 1));
    }
}
