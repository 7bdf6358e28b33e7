// Stand-in for the player kit's components: only the members that GameControll touches. Mana is full at
// 50 and the walking speed is 10, the values that GameControll works toward.
using UnityEngine;

public class StatusC : MonoBehaviour
{
    public float mana = 50;
}

public class CharacterMotorC : MonoBehaviour
{
    public class Movement
    {
        public float maxForwardSpeed = 10, maxSidewaysSpeed = 10;
    }

    public Movement movement = new Movement();
}

public class HealthBarC : MonoBehaviour
{
}

public class AttackTriggerC : MonoBehaviour
{
}

public class PlayerAnimationC : MonoBehaviour
{
}

public class PlayerInputControllerC : MonoBehaviour
{
}
