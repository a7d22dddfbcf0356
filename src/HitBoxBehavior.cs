/*
 * Handles what happens when snake parts touch the level. The head eats food and picks up power-ups
 * through trigger events, and breaks boxes through collision events, giving up body parts for each
 * hit. Each instance finds the SnakeMovement above it at Start. It reads and changes that object's
 * BodyParts list (head at index 0), audio source, particle system and parts-count text. Score goes
 * into the static GameController.SCORE, and power-up state lives in PlayerPrefs: the trigger
 * pickups set the 2x flags and counters that the box-hit code later reads. Update pulls nearby
 * food toward the head when the magnet is on, and keeps the parts-count text attached to whichever
 * part is the current head.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Most handlers act only when this transform is BodyParts[0]. A non-head part only stops colliding
/// with simple boxes, and a head that is removed from the list stops acting.
/// </summary>
public class HitBoxBehavior : MonoBehaviour
{
    /// <summary>
    /// Set in Start and dereferenced by Update and both handlers without a check, so a
    /// SnakeMovement must exist on this object or one of its parents.
    /// </summary>
    SnakeMovement SM;
    /// <summary>
    /// food plays on every pickup, power-ups included; block plays on each simple-box hit.
    /// </summary>
    public AudioClip food, block;
    long prevValue;
    /// <summary>
    /// Scratch copy of the hit block's life minus one chunk, used only to test whether a full chunk
    /// remains; the block's own life is changed separately.
    /// </summary>
    long life;
    /// <summary>
    /// Total parts a chunk hit takes: the tail loops remove setValue - 1 and the head removal
    /// supplies the last one.
    /// </summary>
    long setValue;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInParent checks this object first and then walks up its parents.
        SM = transform.GetComponentInParent<SnakeMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        // The magnet pull needs both the saved MagnetPower flag and UIManager.isMpower; either one
        // alone does nothing. Only the head pulls, so the pull does not grow with the parts, and
        // none once no part is left.
        if(PlayerPrefs.GetInt("MagnetPower", 0) == 1)
        {
            if(UIManager.isMpower && SM.BodyParts.Count > 0 && transform == SM.BodyParts[0])
            {
                // Looked up every frame, so food spawned since the last frame is included.
                GameObject[] obj = GameObject.FindGameObjectsWithTag("Food");
                for (int i = 0; i < obj.Length; i++)
                {
                    // Only food within 2 units of the head moves; anything farther is left where
                    // it is.
                    if (Vector3.Distance(SM.BodyParts[0].position, obj[i].transform.position) < 2)
                    {
                        // Moves at most 0.6 * deltaTime per Update call, so the pull speed does not
                        // depend on frame rate.
                        obj[i].transform.position = Vector3.MoveTowards(obj[i].transform.position, SM.BodyParts[0].position, 0.6f * Time.deltaTime);
                    }
                }
            }      
        }

        // Count is checked before BodyParts[0] is read, so an empty list (game over) skips this.
        if (SM.BodyParts.Count > 0 && SM.BodyParts[0] != null)
        {
            // Transform.Find with a plain name checks only the head's direct children. After a
            // head change, the text is still under the old part, so this moves it over. It runs in
            // every part's Update, but once the text sits under the head the check no longer
            // passes.
            if (SM.BodyParts[0].gameObject.transform.Find("Parts Amount Text") == null)
            {
                print("Set Fisrt...");
                SM.PartsAmountTextMesh.transform.parent = SM.BodyParts[0].transform;
                // Kept 0.5 units above the head so it rides along with it.
                SM.PartsAmountTextMesh.transform.position = SM.BodyParts[0].transform.position + new Vector3(0, 0.5f, 0);
            }
        }      
    }

    /// <summary>
    /// Only the head resolves box hits, and it is the part given up. The order is: effects, text
    /// handover, scheduling its own destruction, and then the score and life change chosen by the
    /// power-up flags or by the block's size tier.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A head hitting a Box-tagged object takes no action in this method.
        if (collision.transform.tag == "Box" && transform == SM.BodyParts[0])
        {
        }
        else if (collision.transform.tag == "SimpleBox" && transform == SM.BodyParts[0])
        {
            if (SM.BodyParts[0] != null && transform == SM.BodyParts[0])
            {
                SM.SnakeParticle.Stop();
                // The particles move to the first contact point of this hit before replaying, so
                // the burst shows where the head struck.
                SM.SnakeParticle.transform.position = collision.contacts[0].point;
                // Sound counts as on when the key was never saved. The source is disabled before
                // the clip swap and re-enabled after; no Play call is made here.
                if (PlayerPrefs.GetInt("Sound",1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = block;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                SM.SnakeParticle.Play();

                // The text moves to the next part, which becomes the head once index 0 is removed
                // below. With a single part left it is detached, so it is not destroyed along with
                // the head's GameObject and its children.
                if (SM.BodyParts.Count > 1 && SM.BodyParts[1] != null)
                {
                    SM.PartsAmountTextMesh.transform.parent = SM.BodyParts[1];
                    SM.PartsAmountTextMesh.transform.position = SM.BodyParts[1].position + new Vector3(0, 0.5f, 0);
                }
                else if (SM.BodyParts.Count == 1)
                {
                    SM.PartsAmountTextMesh.transform.parent = null;
                }

                // Destroy takes effect at the end of the frame, so the rest of this method still
                // runs and SM.BodyParts[0] still refers to this part until it is removed from the
                // list.
                Destroy(gameObject);

                // These flags are set by the Speed and Score pickups in OnTriggerEnter2D. Either
                // one replaces the tier rules, and boxLife is not counted for these hits.
                if (PlayerPrefs.GetInt("2xSpeedPowerCount", 0) == 1 || PlayerPrefs.GetInt("2xScorePowerCount", 0) == 1)
                {
                    // With both flags set, one part clears the block and scores its remaining life
                    // twice. For example, life 12 adds 24 and leaves life at 0.
                    if (PlayerPrefs.GetInt("2xSpeedPowerCount", 0) == 1 && PlayerPrefs.GetInt("2xScorePowerCount", 0) == 1)
                    {
                        GameController.SCORE += collision.transform.GetComponent<AutoDestroy>().life * 2;
                        collision.transform.GetComponent<AutoDestroy>().life = 0;
                        SM.BodyParts.Remove(SM.BodyParts[0]);
                    }
                    else
                    {
                        // Inside this else only one flag is 1, so just one of the two ifs below
                        // runs.
                        if (PlayerPrefs.GetInt("2xScorePowerCount", 0) == 1)
                        {
                            // Double score: the block still loses one life point per part, but the
                            // hit scores 2.
                            GameController.SCORE += 2;
                            collision.transform.GetComponent<AutoDestroy>().life -= 1;
                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                            collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                            SM.BodyParts.Remove(SM.BodyParts[0]);
                        }
                        if (PlayerPrefs.GetInt("2xSpeedPowerCount", 0) == 1)
                        {
                            // Double speed: the head alone clears the block, scoring its whole
                            // remaining life once.
                            GameController.SCORE += collision.transform.GetComponent <AutoDestroy>().life;
                            collision.transform.GetComponent<AutoDestroy>().life = 0;
                            SM.BodyParts.Remove(SM.BodyParts[0]);
                        }
                       
                    }
                }
                else
                {
                    // boxLife counts the normal hits on this block. The tier branches below switch
                    // from single hits to chunk hits once it passes their threshold.
                    collision.transform.GetComponent<AutoDestroy>().boxLife += 1;
                    // Outside the GAME state, or with an empty list, the hit only adds to boxLife;
                    // score, life and the list stay unchanged.
                    if (GameController.gameState == GameController.GameState.GAME && SM.BodyParts.Count > 0)
                    {
                        // Blocks too small to take the ten hits that the chunk rules start at take
                        // one per hit; the next branch takes chunks of 5 below 50.
                        if (collision.transform.GetComponent<AutoDestroy>().blockLife < 10)
                        {
                            GameController.SCORE += 1;
                            collision.transform.GetComponent<AutoDestroy>().life -= 1;
                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                            collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                            SM.BodyParts.Remove(SM.BodyParts[0]);
                        }
                        else if (collision.transform.GetComponent<AutoDestroy>().blockLife < 50)
                        {
                            // In this tier, chunks of 5 begin once boxLife reaches 10.
                            if (collision.transform.GetComponent<AutoDestroy>().boxLife >= 10)
                            {
                                // Worked example: a block at life 14 when boxLife reaches 10 takes
                                // 5 on that hit (life 9) and 5 on the next (life 4). On the hit
                                // after that, 4 - 5 < 0, so the remainder path below scores 4 and
                                // takes the block to 0.
                                life = collision.transform.GetComponent<AutoDestroy>().life;
                                life -= 5;
                                if (life < 0)
                                {
                                    // When less than one chunk of life is left, this block's
                                    // remaining life is saved as "currentValue" and taken as the
                                    // last bit, since another block's chunk hit may have saved
                                    // its own since.
                                    PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                    collision.transform.GetComponent<AutoDestroy>().life -= (long)PlayerPrefs.GetFloat("currentValue", 0);
                                    GameController.SCORE += (long)PlayerPrefs.GetFloat("currentValue",0);
                                    // setValue becomes the remainder when the snake has more parts
                                    // than that, else all parts but one. For example, remainder 4
                                    // with 10 parts gives 4 (3 tail parts plus the head); with 3
                                    // parts it gives 2 (1 tail part plus the head).
                                    if (SM.BodyParts.Count > PlayerPrefs.GetFloat("currentValue",1))
                                    {
                                        setValue = (long)PlayerPrefs.GetFloat("currentValue",1);
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    // Runs setValue - 1 times because the head removal below
                                    // takes the last segment, as in the chunk path.
                                    if (SM.BodyParts.Count > 1 && setValue != 1)
                                    {
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            // Rechecked on each pass so the tail loop always
                                            // leaves at least the head in the list.
                                            if (SM.BodyParts.Count > 1)
                                            {
                                                Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                                SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);

                                                // Detached on each tail removal; Update re-parents
                                                // it to the head on a later frame.
                                                SM.PartsAmountTextMesh.transform.parent = null;
                                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A full chunk lowers score and life by 5 whatever the snake's
                                    // length, while the parts taken are capped at 5 and at Count -
                                    // 1. With 3 parts, setValue is 2: one tail part plus the head.
                                    GameController.SCORE += 5;
                                    collision.transform.GetComponent<AutoDestroy>().life -= 5;
                                    if (SM.BodyParts.Count - 1 > 5)
                                    {
                                        setValue = 5;
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    if (SM.BodyParts.Count > 1)
                                    {
                                        // There is no inner guard: with setValue at most Count -
                                        // 1, the loop leaves the head and at least one more part.
                                        // When Count is 1, setValue is 0, the loop is skipped, and
                                        // the head removal below empties the list.
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                            SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);
                                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                        }
                                    }
                                    // Stores the block's remaining life under currentValue; the
                                    // remainder path writes its own value before reading that key.
                                    PlayerPrefs.SetFloat("currentValue",collision.transform.GetComponent<AutoDestroy>().life);
                                }
                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                // The head was only scheduled for destruction above, so this check
                                // still passes and the head leaves the list here.
                                if (SM.BodyParts[0] != null)
                                {
                                    SM.BodyParts.Remove(SM.BodyParts[0]);
                                }

                            }
                            else
                            {
                                // Before chunks start, each hit takes 1 and blockLife follows
                                // life, so the chunk tier is chosen by the life left at that
                                // point. For example, a block starting at 55 (blockLife 55) takes
                                // single hits in the under-100 tier until life is 49. After nine
                                // hits it is at 46, and the tenth hit falls in the under-50 tier
                                // as a chunk of 5.
                                GameController.SCORE += 1;
                                collision.transform.GetComponent<AutoDestroy>().life -= 1;
                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                SM.BodyParts.Remove(SM.BodyParts[0]);
                                collision.transform.GetComponent<AutoDestroy>().blockLife = collision.transform.GetComponent<AutoDestroy>().life;
                            }

                        }
                        else if (collision.transform.GetComponent<AutoDestroy>().blockLife < 100)
                        {
                            // This tier and the two after it start chunks once boxLife is above
                            // 10, one hit later than the under-50 tier.
                            if (collision.transform.GetComponent<AutoDestroy>().boxLife > 10)
                            {
                                life = collision.transform.GetComponent<AutoDestroy>().life;
                                // Same steps as the under-50 tier, with a chunk size of 10.
                                life -= 10;
                                if (life < 0)
                                {
                                    PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                    collision.transform.GetComponent<AutoDestroy>().life -= (long)PlayerPrefs.GetFloat("currentValue",0);
                                    GameController.SCORE += (long)PlayerPrefs.GetFloat("currentValue", 0);
                                    if (SM.BodyParts.Count > PlayerPrefs.GetFloat("currentValue", 1))
                                    {
                                        setValue = (long)PlayerPrefs.GetFloat("currentValue", 1);
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    if (SM.BodyParts.Count > 1 && setValue != 1)
                                    {
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            if (SM.BodyParts.Count > 1)
                                            {
                                                Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                                SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);

                                                SM.PartsAmountTextMesh.transform.parent = null;
                                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    GameController.SCORE += 10;
                                    collision.transform.GetComponent<AutoDestroy>().life -= 10;
                                    // Capped at 10 parts: with 25 parts, setValue is 10, meaning 9
                                    // tail parts plus the head.
                                    if (SM.BodyParts.Count - 1 > 10)
                                    {
                                        setValue = 10;
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    if (SM.BodyParts.Count > 1)
                                    {
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                            SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);
                                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                        }
                                    }
                                    PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                }

                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                if (SM.BodyParts[0] != null)
                                {
                                    SM.BodyParts.Remove(SM.BodyParts[0]);
                                }
                            }
                            else
                            {
                                GameController.SCORE += 1;
                                collision.transform.GetComponent<AutoDestroy>().life -= 1;
                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                SM.BodyParts.Remove(SM.BodyParts[0]);
                                // Following life here can move a block into a lower tier before
                                // its chunk hits start.
                                collision.transform.GetComponent<AutoDestroy>().blockLife = collision.transform.GetComponent<AutoDestroy>().life;
                            }
                        }
                        else if (collision.transform.GetComponent<AutoDestroy>().blockLife < 150)
                        {
                            if (collision.transform.GetComponent<AutoDestroy>().boxLife > 10)
                            {
                                life = collision.transform.GetComponent<AutoDestroy>().life;
                                // Same steps again, with a chunk size of 15 for blockLife from 100
                                // to 149.
                                life -= 15;
                                if (life < 0)
                                {
                                    PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                    collision.transform.GetComponent<AutoDestroy>().life -= (long)PlayerPrefs.GetFloat("currentValue", 0);
                                    GameController.SCORE += (long)PlayerPrefs.GetFloat("currentValue", 0);
                                    if (SM.BodyParts.Count > PlayerPrefs.GetFloat("currentValue", 1))
                                    {
                                        setValue = (long)PlayerPrefs.GetFloat("currentValue", 1);
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    if (SM.BodyParts.Count > 1 && setValue != 1)
                                    {
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            if (SM.BodyParts.Count > 1)
                                            {
                                                Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                                SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);

                                                SM.PartsAmountTextMesh.transform.parent = null;
                                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    GameController.SCORE += 15;
                                    collision.transform.GetComponent<AutoDestroy>().life -= 15;
                                    // Capped at 15 parts, or at all but one part for a shorter
                                    // snake.
                                    if (SM.BodyParts.Count - 1 > 15)
                                    {
                                        setValue = 15;
                                    }
                                    else
                                    {
                                        setValue = SM.BodyParts.Count - 1;
                                    }

                                    if (SM.BodyParts.Count > 1)
                                    {
                                        for (int i = 0; i < setValue - 1; i++)
                                        {
                                            Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                            SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);
                                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                        }
                                    }
                                    PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                }

                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                if (SM.BodyParts[0] != null)
                                {
                                    SM.BodyParts.Remove(SM.BodyParts[0]);
                                }
                            }
                            else
                            {
                                GameController.SCORE += 1;
                                collision.transform.GetComponent<AutoDestroy>().life -= 1;
                                collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                                SM.BodyParts.Remove(SM.BodyParts[0]);
                                collision.transform.GetComponent<AutoDestroy>().blockLife = collision.transform.GetComponent<AutoDestroy>().life;
                            }
                        }
                        else if(collision.transform.GetComponent<AutoDestroy>().boxLife > 10)
                        {
                            // blockLife of 150 or more, once boxLife is above 10, takes chunks of
                            // 25 using the same steps as the smaller tiers.
                            life = collision.transform.GetComponent<AutoDestroy>().life;
                            life -= 25;
                            if (life < 0)
                            {
                                PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                                collision.transform.GetComponent<AutoDestroy>().life -= (long)PlayerPrefs.GetFloat("currentValue", 0);
                                GameController.SCORE += (long)PlayerPrefs.GetFloat("currentValue", 0);
                                if (SM.BodyParts.Count > PlayerPrefs.GetFloat("currentValue", 1))
                                {
                                    setValue = (long)PlayerPrefs.GetFloat("currentValue", 1);
                                }
                                else
                                {
                                    setValue = SM.BodyParts.Count - 1;
                                }

                                if (SM.BodyParts.Count > 1 && setValue != 1)
                                {
                                    for (int i = 0; i < setValue - 1; i++)
                                    {
                                        if (SM.BodyParts.Count > 1)
                                        {
                                            Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                            SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);

                                            SM.PartsAmountTextMesh.transform.parent = null;
                                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                GameController.SCORE += 25;
                                collision.transform.GetComponent<AutoDestroy>().life -= 25;
                                // Capped at 25 parts, or at all but one part for a shorter snake.
                                if (SM.BodyParts.Count - 1 > 25)
                                {
                                    setValue = 25;
                                }
                                else
                                {
                                    setValue = SM.BodyParts.Count - 1;
                                }

                                if (SM.BodyParts.Count > 1)
                                {
                                    for (int i = 0; i < setValue - 1; i++)
                                    {
                                        Destroy(SM.BodyParts[SM.BodyParts.Count - 1].gameObject);
                                        SM.BodyParts.Remove(SM.BodyParts[SM.BodyParts.Count - 1]);
                                        collision.transform.GetComponent<AutoDestroy>().UpdateText();
                                    }
                                }
                                PlayerPrefs.SetFloat("currentValue", collision.transform.GetComponent<AutoDestroy>().life);
                            }

                            collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                            if (SM.BodyParts[0] != null)
                            {
                                SM.BodyParts.Remove(SM.BodyParts[0]);
                            }
                        }
                        else
                        {
                            // blockLife of 150 or more before chunks start takes single hits.
                            // Because blockLife follows life, a block at 155 is at 145 by its
                            // eleventh hit, and that hit uses the chunk-of-15 tier.
                            GameController.SCORE += 1;
                            collision.transform.GetComponent<AutoDestroy>().life -= 1;
                            collision.transform.GetComponent<AutoDestroy>().UpdateText();
                            collision.transform.GetComponent<AutoDestroy>().SetBoxColor();
                            SM.BodyParts.Remove(SM.BodyParts[0]);
                            collision.transform.GetComponent<AutoDestroy>().blockLife = collision.transform.GetComponent<AutoDestroy>().life;
                        }
                    }                                  
                }              
            }
        }
        else if (collision.transform.tag == "SimpleBox" && transform != SM.BodyParts[0])
        {
                //stops snake from getting on top of simple box
                Physics2D.IgnoreCollision(transform.GetComponent<Collider2D>(), collision.transform.GetComponent<Collider2D>());
                collision.transform.GetComponent<AutoDestroy>().dontMove = true;
        }
    }

    /// <summary>
    /// Pickups are resolved only by the head and only while the list is non-empty. Each block
    /// checks a different tag, so at most one of them runs per call.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (SM.BodyParts.Count > 0)
        {
            //if food, add body part, destroy game object
            if (collision.transform.tag == "Food" && transform == SM.BodyParts[0])
            {
                // foodAmount is read from the food object on each loop check; zero or less adds no
                // parts, but the food is still consumed below.
                for (int i = 0; i < collision.transform.GetComponent<FoodBehavior>().foodAmount; i++)
                {
                    SM.AddBodyPart();        
                }
                if (PlayerPrefs.GetInt("Sound",1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                // Removal is deferred to the end of the frame, like every Destroy in this class.
                Destroy(collision.transform.gameObject);
            }

            //if d-power, add one to its count, destroy game object
            if (collision.transform.tag == "Dpower" && transform == SM.BodyParts[0])
            {
                // PlayerPrefs keeps this counter between sessions, so each pickup adds to the
                // saved count.
                PlayerPrefs.SetInt("DPowerCount", PlayerPrefs.GetInt("DPowerCount", 0) + 1);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                Destroy(collision.transform.gameObject);
                // Called after the counter is saved, so the new count is already in PlayerPrefs
                // when it runs.
                UIManager._instace.purchaseDPower();
            }

            //if s-power, add one to destroyer count, destroy game object
            if (collision.transform.tag == "Spower" && transform == SM.BodyParts[0])
            {
                // Another persisted counter, increased by one for each pickup.
                PlayerPrefs.SetInt("DestroyerPowerCount", PlayerPrefs.GetInt("DestroyerPowerCount", 0) + 1);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                Destroy(collision.transform.gameObject);
                UIManager._instace.purchaseDestroyerPower();
            }

            //if M-power, add one to magnet count, destroy game object
            if (collision.transform.tag == "Mpower" && transform == SM.BodyParts[0])
            {
                // Another persisted counter, increased by one for each pickup.
                PlayerPrefs.SetInt("MagnetPowerCount", PlayerPrefs.GetInt("MagnetPowerCount", 0) + 1);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                Destroy(collision.transform.gameObject);
                UIManager._instace.purchaseMagnetPower();
            }




            //if speed, turn on double speed, destroy game object
            if(collision.transform.tag == "Speed" && transform == SM.BodyParts[0])
            {
                // The flag is set to 1 rather than increased, so a second pickup changes nothing.
                // OnCollisionEnter2D reads it on each simple-box hit.
                PlayerPrefs.SetInt("2xSpeedPowerCount", 1);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                Destroy(collision.transform.gameObject);
            }

            //if score, turn on double score, destroy game object
            if (collision.transform.tag == "Score" && transform == SM.BodyParts[0])
            {
                // Set to 1 like the speed flag; on box hits it pairs with that flag for the
                // double-life scoring.
                PlayerPrefs.SetInt("2xScorePowerCount", 1);
                if (PlayerPrefs.GetInt("Sound", 1) == 1)
                {
                    if (SM.As.isActiveAndEnabled)
                    {
                        SM.As.enabled = false;
                    }
                    SM.As.clip = food;
                    SM.As.enabled = true;
                }
                else
                {
                    SM.As.enabled = false;
                }
                Destroy(collision.transform.gameObject);
            }



        }
    }
}
