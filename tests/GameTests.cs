/*
 * Checks the game's rules on the scene that Program.BuildScene assembles, sending collisions and
 * triggers by hand through Program.Collide and Program.Touch. The constructor resets the shared
 * static state (the scene, the saved preferences and the magnet flag), then builds the scene and
 * runs one frame so every Start has run, as Main does. Each helper ends with a frame, so
 * assertions see destructions and Update results; a few tests skip that frame to check what a
 * message changes before it.
 */
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The jobs of the game, on the example's scene, with the messages sent as the host sends them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The snake of the fresh scene: five parts, from y 0 down to -2.
    /// </summary>
    readonly SnakeMovement snake;

    public GameTests()
    {
        Host.Clear();
        PlayerPrefs.DeleteAll();
        UIManager.isMpower = false;
        Program.BuildScene();
        Host.RunFrame();
        snake = Program.Snake;
    }

    /// <summary>
    /// Returns the spawned object so the test can compare it with null, which turns true once the
    /// frame has destroyed it.
    /// </summary>
    static GameObject Pick(string tag)
    {
        GameObject pickup = Program.Spawn(tag, 0.5f);
        Program.Touch(pickup);
        Host.RunFrame();
        return pickup;
    }

    static GameObject Eat(int amount)
    {
        GameObject food = Program.Spawn("Food", 0.5f);
        food.AddComponent<FoodBehavior>().foodAmount = amount;
        Program.Touch(food);
        Host.RunFrame();
        return food;
    }

    /// <summary>
    /// The frame runs AutoDestroy.Start, so life, text and colour are set before any hit.
    /// </summary>
    static AutoDestroy Block(long life)
    {
        AutoDestroy block = Program.SpawnBlock(life);
        Host.RunFrame();
        return block;
    }

    /// <summary>
    /// Always hits with the current head, which in normal play is a different part after each hit.
    /// </summary>
    void Hit(AutoDestroy block)
    {
        Program.Collide(snake.BodyParts[0], block.gameObject);
        Host.RunFrame();
    }

    /// <summary>
    /// Food worth 3 grows the snake from 5 to 8 parts; food worth 0 is still eaten but adds
    /// nothing.
    /// </summary>
    [Fact]
    public void Head_eats_food_and_grows_by_its_amount()
    {
        Assert.True(Eat(3) == null);
        Assert.Equal(8, snake.BodyParts.Count);
        Assert.Equal("food", snake.As.clip.name);
        Assert.True(snake.As.enabled);

        Assert.True(Eat(0) == null);
        Assert.Equal(8, snake.BodyParts.Count);
    }

    [Fact]
    public void Head_breaks_a_block_one_life_a_hit_in_normal_play()
    {
        AutoDestroy block = Block(4);
        Transform head = snake.BodyParts[0], next = snake.BodyParts[1];
        Color colour = block.GetComponent<SpriteRenderer>().color;

        // Checked before the frame: the particle plays at the contact point (y 0 + 0.5), and the
        // parts counter already sits on the next segment.
        Program.Collide(head, block.gameObject);
        Assert.True(snake.SnakeParticle.isPlaying);
        Assert.Equal(0.5f, snake.SnakeParticle.transform.position.y);
        Assert.Equal("block", snake.As.clip.name);
        Assert.Same(next, snake.PartsAmountTextMesh.transform.parent);
        Host.RunFrame();

        Assert.True(head == null);
        Assert.Same(next, snake.BodyParts[0]);
        Assert.Equal(4, snake.BodyParts.Count);
        Assert.Equal(1, GameController.SCORE);
        Assert.Equal(3, block.life);
        Assert.Equal("3", block.LifeText.text);
        Assert.NotEqual(colour, block.GetComponent<SpriteRenderer>().color);

        // Three more hits take life from 3 to 0, the frame of the last one destroys the block, and
        // the score counts one per life taken, 4.
        for (int i = 0; i < 3; i++)
        {
            Hit(block);
        }
        Assert.True(block == null);
        Assert.Equal(4, GameController.SCORE);
    }

    /// <summary>
    /// Against a block of 6 with one hit: Score takes one life for 2 points, Speed takes all 6 for
    /// 6, and both take 6 for 12. Each case loses one part, 5 to 4.
    /// </summary>
    [Theory]
    [InlineData("Score", 2, 5)]
    [InlineData("Speed", 6, 0)]
    [InlineData("Speed Score", 12, 0)]
    public void Double_score_and_double_speed_change_a_hit(string powers, long score, long lifeLeft)
    {
        foreach (string power in powers.Split(' '))
        {
            Pick(power);
        }
        AutoDestroy block = Block(6);
        Hit(block);

        Assert.Equal(score, GameController.SCORE);
        Assert.Equal(lifeLeft, block.life);
        Assert.Equal(4, snake.BodyParts.Count);
        Assert.Equal(lifeLeft == 0, block == null);
    }

    /// <summary>
    /// A Box tag, unlike SimpleBox, changes nothing: the head, the parts, the score and the
    /// particle all stay.
    /// </summary>
    [Fact]
    public void A_plain_box_is_ignored()
    {
        Transform head = snake.BodyParts[0];
        GameObject box = Program.Spawn("Box", 1);
        Program.Collide(head, box);
        Host.RunFrame();

        Assert.Same(head, snake.BodyParts[0]);
        Assert.Equal(5, snake.BodyParts.Count);
        Assert.Equal(0, GameController.SCORE);
        Assert.False(snake.SnakeParticle.isPlaying);
    }

    /// <summary>
    /// Each D pickup adds one to its saved count, and the HUD text follows that count. Only the M
    /// pickup sets the MagnetPower flag and isMpower.
    /// </summary>
    [Fact]
    public void Power_pickups_count_up_on_the_hud()
    {
        Assert.True(Pick("Dpower") == null);
        Pick("Dpower");
        Pick("Spower");
        Assert.False(UIManager.isMpower);
        Pick("Mpower");

        UIManager ui = UIManager._instace;
        Assert.Equal(2, PlayerPrefs.GetInt("DPowerCount", 0));
        Assert.Equal("2", ui.DPowerText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("DestroyerPowerCount", 0));
        Assert.Equal("1", ui.DestroyerPowerText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("MagnetPowerCount", 0));
        Assert.Equal("1", ui.MagnetPowerText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("MagnetPower", 0));
        Assert.True(UIManager.isMpower);
    }

    /// <summary>
    /// A second Speed or Score pickup is still taken, but it leaves its count at 1.
    /// </summary>
    [Fact]
    public void Speed_and_score_pickups_switch_their_power_on_once()
    {
        Pick("Speed");
        Assert.True(Pick("Speed") == null);
        Pick("Score");
        Pick("Score");

        Assert.Equal(1, PlayerPrefs.GetInt("2xSpeedPowerCount", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("2xScorePowerCount", 0));
    }

    /// <summary>
    /// Either flag alone leaves the food 1.5 ahead where it is. After the M pickup, which sets
    /// both, one frame pulls it below 1.49, while the food 3 ahead stays out of reach.
    /// </summary>
    [Fact]
    public void Magnet_pulls_only_near_food_and_only_with_both_flags()
    {
        GameObject near = Program.Spawn("Food", 1.5f), far = Program.Spawn("Food", 3);
        UIManager.isMpower = true;
        Host.RunFrame();
        PlayerPrefs.SetInt("MagnetPower", 1);
        UIManager.isMpower = false;
        Host.RunFrame();
        Assert.Equal(1.5f, near.transform.position.y);

        Pick("Mpower");
        Host.RunFrame();
        Assert.InRange(near.transform.position.y, 0, 1.49f);
        Assert.Equal(3, far.transform.position.y);
    }

    /// <summary>
    /// The counter is detached by hand to show that eating puts it back on the head; 5 + 2 parts
    /// shows 7.
    /// </summary>
    [Fact]
    public void Parts_counter_sits_on_the_head_and_shows_the_parts()
    {
        Assert.Same(snake.BodyParts[0], snake.PartsAmountTextMesh.transform.parent);
        Assert.Equal("5", snake.PartsAmountTextMesh.text);

        snake.PartsAmountTextMesh.transform.parent = null;
        Eat(2);
        Assert.Same(snake.BodyParts[0], snake.PartsAmountTextMesh.transform.parent);
        Assert.Equal("7", snake.PartsAmountTextMesh.text);
    }

    /// <summary>
    /// With Sound at 0, both a pickup and a hit leave the audio source disabled, and the hit also
    /// leaves no clip.
    /// </summary>
    [Fact]
    public void Sound_off_switches_the_audio_off_on_a_pickup_and_a_hit()
    {
        PlayerPrefs.SetInt("Sound", 0);
        Pick("Dpower");
        Assert.False(snake.As.enabled);

        snake.As.enabled = true;
        Hit(Block(3));
        Assert.False(snake.As.enabled);
        Assert.Null(snake.As.clip);
    }

    /// <summary>
    /// Eating 40 first gives 45 parts. For life 70, 10 single hits leave 60 and the eleventh takes
    /// a chunk of 10 for 50; the score is 10 + 10 = 20 and the parts 45 - 20 = 25. A block of 30
    /// takes only 9 singles before its chunk of 5.
    /// </summary>
    [Theory]
    [InlineData(30, 9, 5)]
    [InlineData(70, 10, 10)]
    [InlineData(130, 10, 15)]
    [InlineData(200, 10, 25)]
    public void Past_ten_hits_a_block_takes_the_chunk_of_its_tier(long life, int singles, int chunk)
    {
        Eat(40);
        AutoDestroy block = Block(life);
        for (int i = 0; i < singles; i++)
        {
            Hit(block);
        }
        Assert.Equal(life - singles, block.life);

        Hit(block);
        Assert.Equal(life - singles - chunk, block.life);
        Assert.Equal(singles + chunk, GameController.SCORE);
        Assert.Equal(45 - singles - chunk, snake.BodyParts.Count);
    }

    /// <summary>
    /// A block of 32 has 3 left after 13 hits, and the saved currentValue is also 3. The next hit
    /// takes those 3, the block goes, and the score comes to the full 32.
    /// </summary>
    [Fact]
    public void Less_than_a_chunk_left_takes_the_saved_current_value()
    {
        Eat(40);
        AutoDestroy block = Block(32);
        for (int i = 0; i < 13; i++)
        {
            Hit(block);
        }
        Assert.Equal(3, block.life);
        Assert.Equal(3f, PlayerPrefs.GetFloat("currentValue", 0));

        Hit(block);
        Assert.True(block == null);
        Assert.Equal(32, GameController.SCORE);
    }

    /// <summary>
    /// Only the head takes life: a body segment touching a block sets dontMove and makes the pair
    /// ignore each other both ways, changing nothing else.
    /// </summary>
    [Fact]
    public void A_body_segment_brushing_a_block_ignores_it()
    {
        AutoDestroy block = Block(5);
        Transform segment = snake.BodyParts[1];
        Program.Collide(segment, block.gameObject);
        Host.RunFrame();

        Assert.True(block.dontMove);
        Assert.True(Physics2D.GetIgnoreCollision(segment.GetComponent<Collider2D>(), block.GetComponent<Collider2D>()));
        Assert.Equal(5, block.life);
        Assert.Equal(0, GameController.SCORE);
        Assert.Equal(5, snake.BodyParts.Count);
    }

    /// <summary>
    /// With the magnet on, 4 hits on a block of 10 leave one part, and hitting with that part
    /// detaches the counter at once. Food sent to that last part before the frame stays, and the
    /// following frames run with no parts and show 0.
    /// </summary>
    [Fact]
    public void After_the_last_part_is_lost_the_frames_run_and_pickups_are_ignored()
    {
        Pick("Mpower");
        AutoDestroy block = Block(10);
        for (int i = 0; i < 4; i++)
        {
            Hit(block);
        }
        Transform last = snake.BodyParts[0];
        Program.Collide(last, block.gameObject);
        Assert.Null(snake.PartsAmountTextMesh.transform.parent);
        GameObject food = Program.Spawn("Food", 0.5f);
        food.AddComponent<FoodBehavior>().foodAmount = 3;
        last.gameObject.SendMessage("OnTriggerEnter2D", food.GetComponent<Collider2D>());
        Host.RunFrame();
        Host.RunFrame();

        Assert.Empty(snake.BodyParts);
        Assert.True(food != null);
        Assert.Equal("0", snake.PartsAmountTextMesh.text);
    }

    /// <summary>
    /// Only the exact string matches: a change of case, an empty string or null is refused. The
    /// Android public key stays null in this scene.
    /// </summary>
    [Fact]
    public void Purchase_sku_must_match_the_whitelist_exactly()
    {
        Assert.True(Program.Ads.IsValidPurchase("android.test.purchased"));
        Assert.False(Program.Ads.IsValidPurchase("Android.test.purchased"));
        Assert.False(Program.Ads.IsValidPurchase(""));
        Assert.False(Program.Ads.IsValidPurchase(null));
        Assert.Null(Program.Ads.AndroidPublicKey);
    }
}
