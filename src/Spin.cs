/*
 * Rotates three wheels (this object, spinCharacter and spinSkill) together from a horizontal
 * ScrollRect. While the scroll moves fast, the rotation follows its velocity; once it slows, the
 * wheels ease toward index*24 degrees, e.g. index 3 gives 72°. It also swaps the sprite of the
 * slot at index between base and skill art.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Spin : MonoBehaviour {
    public ScrollRect scroll;
    public Transform spinCharacter,spinSkill;
    public Image[] character;
    public Sprite[] spCharacter;
    public Sprite[] spSkill;
    public int index;
    public float decelerationRate = 10;
    void Update(){
        if(scroll.velocity.x<10 && scroll.velocity.x>-10){
            if(spinSkill.localEulerAngles.z!=index*24){
                // The lerp factor grows with frame time and is capped at 1, so a long frame snaps
                // straight to the target angle.
                float speed = Mathf.Min(decelerationRate * Time.deltaTime, 1);
                spinSkill.localEulerAngles=transform.localEulerAngles=spinCharacter.localEulerAngles=new Vector3(0,0,Mathf.LerpAngle(transform.localEulerAngles.z,index*24,speed));
            }
        }
    }
    public void Rotate(){
        // Positive x velocity turns the wheels the opposite way, at half the velocity in degrees
        // per second.
        if(Mathf.Abs(scroll.velocity.x)>5)
            spinSkill.localEulerAngles=transform.localEulerAngles=spinCharacter.localEulerAngles=new Vector3(0,0,transform.localEulerAngles.z-Time.deltaTime*scroll.velocity.x*0.5f);
        else{
            if(spinSkill.localEulerAngles.z!=index*24){
                float speed = Mathf.Min(decelerationRate * Time.deltaTime, 1);
                spinSkill.localEulerAngles=transform.localEulerAngles=spinCharacter.localEulerAngles=new Vector3(0,0,Mathf.LerpAngle(transform.localEulerAngles.z,index*24,speed));
            }
        }
        if(character[index].sprite!=spCharacter[index]){
            character[index].sprite=spCharacter[index];
        }
    }
    public void Skill(){
        character[index].sprite=spSkill[index];
    }
    public void Normal(){
        character[index].sprite=spCharacter[index];
    }
}
