using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JumpTests : LevelTest
{
    [Fact]
    public void SpaceOnTheFloorJumpsAndLandsBack()
    {
        Run(5);
        float floorY = player.transform.position.y;
        Run(1, KeyCode.Space);
        Run(10);
        Assert.True(player.transform.position.y > floorY + 0.3f);
        Run(40);
        Assert.Equal(floorY, player.transform.position.y, 3);
        Assert.True(anim.GetBool("Grounded"));
    }
}
