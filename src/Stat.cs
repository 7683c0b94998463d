using UnityEngine;
using System;

/// <summary>
///  Our model class for wrapping generic games stats such as, health, shields power etc,
/// </summary>
[Serializable]
public class Stat {
	
	/// <summary>
	/// The name.
	/// </summary>
	public string name;
	/// <summary>
	/// The base value.
	/// </summary>
	public float baseValue=100f;
	/// <summary>
	/// The current value.
	/// </summary>
	public float currentValue=100f;
	
	/// <summary>
	/// The regenerate rate of the stat
	/// </summary>
	public float regenRate;
	
	public EffectTemplate triggerEffect;
	
	public bool enabled=true;
	
	/// <summary>
	/// if set, dont allow numbers to go below zero (if the array goes into negative, no value is added and all information discard 
	/// i.e power with a desired cost of 50, it cant go from 40 to -10)
	/// </summary>
	public bool mustHaveEnough;
	
	/// <summary>
	/// if set, allow numbers to go above the max value; otherwise anything above the max value is cut off and the remainder is returned
	/// i.e health at 90 with a + pickup of 50, the remainder (40) is returned 
	/// </summary>
	public bool noMaximumLimit;
	
	public String unitAbbreviation=string.Empty;
	
	
	/// <summary>
	/// Private, so it is not serialized; it starts at 100 until resetBonuses copies baseValue.
	/// </summary>
	private float _maxValue=100f;
	
	
	public float maxValue{
		get{return this._maxValue;}
		set{this._maxValue = value;}
	}
	
	public void resetBonuses(){
		maxValue=baseValue;
	}
		
	public void addBonus(float bonus){
		Debug.Log("Adding Bonus: "+bonus);
		maxValue=maxValue+bonus;
	}
	
	
	/// <summary>
	/// Add the specified value to this stat, This method has handlers if the stat either runs out (less than 0) or has more than it should (greater than its maximum value)
	/// Other handlers, MustHaveEnough and NoMaximumLimit are also present for special cases.
	/// </summary>
	/// <param name='value'>
	/// if a positive value is supplied it is added, in the negative the value is subtracted. Nothing happens if this stat is disabled or value = 0
	/// </param>
	public float add(float value, bool ignoreDisabled=false){
		
		//remainder gets reset through each process
		float remainder=value;
		
		if(enabled||ignoreDisabled){
			if(mustHaveEnough && value<0f){
				
				if(currentValue < Mathf.Abs(value)){
					remainder=-1;
					
				}else{
					currentValue=currentValue+value;
					
					remainder=currentValue;
				}
				
			}else{
				
				
				
				currentValue=currentValue+value;
				
				
				if(value<0f){
					if(currentValue<0){
						remainder=currentValue;
						currentValue=0f;
						value=0;
					}else{
						remainder=0f;
					}
					
				}else { 
					//maximum limits only apply to positive values (additions)
					if(currentValue>maxValue && !noMaximumLimit){
						remainder=currentValue-maxValue;	
						currentValue=maxValue;
					} else{
						remainder=0f;
					}
				
				}
			}
		}
		
		return remainder;
	}
	
	public void doRegen(float deltaTime=0f){
		if(regenRate >0f && enabled){
			if(deltaTime>0f){
				// regenRate is a fraction of max per second, e.g. max 100, rate 0.05, dt 0.02 adds
				// 0.1.
				add(maxValue*regenRate*deltaTime);
			}
		}
	}
	
	public void disable(float value){
		enabled=false;
		// Sets the value directly with no clamping to 0 or max.
		currentValue=value;
		
	}
	
	public void disable(bool reduceToZero=true){
		if(reduceToZero){
			disable(0);
		}else{
			enabled=false;
		}
	}
	
	public void enable(){
		enabled=true;
	}
	
	public void enable(float percent){
		enable();
		// percent is 0 to 100 of max and not clamped, e.g. 50 of max 200 sets 100.
		currentValue=(maxValue/100)*percent;
	}
	
	
	public string getReadOut(){
		return noMaximumLimit?name+": "+currentValue.ToString("#,0")+unitAbbreviation:name+": "+currentValue.ToString("#,0")+" / "+maxValue.ToString("#,0")+unitAbbreviation;
	}
	
	
	
	
	
}
