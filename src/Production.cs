using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 半成品的生产输出
/// 一个装备在操作期间可能会产出多个半成品，如咖啡机在出咖啡前会输出糖浆和牛奶。
/// 每个半成品的生产由一个production来控制
/// </summary>
public class Production {
	#region
	/// <summary>
	/// 可能会做出来的菜
	/// 线上游戏的洗碗机会有多种变化的可能，但对于半成品来说，概率不会会导致多种可能性
	/// </summary>
	public List<DishConfig> possibleDishes = new List<DishConfig>();
	
	/// <summary>
	/// 此production当前生产至的步骤，从1开始
	/// </summary>
	public int curStepIdx;
	
	/// <summary>
	/// 当前步骤的状态
	/// </summary>
	Dish.StepStatus curStepStatus;
	
	/// <summary>
	/// 从当前步骤开始以来的时间
	/// </summary>
	float timeInCurrentStep = 0;
	
	/// <summary>
	/// 是否正在生产，生产过程中由用户的交互触发阶段切换
	/// </summary>
	bool bCooking;
	
	/// <summary>
	/// 是否失败
	/// </summary>
	bool bFailed;
	
	/// <summary>
	/// 已完成的步骤的状态
	/// </summary>
	List<Dish.StepStatus> stepsCompleted = new List<Dish.StepStatus>();
	
	/// <summary>
	/// 生产的总时间，从生产开始
	/// </summary>
	float totalTimeOfProduction;
	
	/// <summary>
	/// 目前的成品
	/// </summary>
	int ripeLevel;
	
	/// <summary>
	/// 在哪台设备上制作
	/// </summary>
	Equipment curEquipment;
	#endregion
	
	/// <summary>
	/// 开始生产
	/// </summary>
	/// <param name="pds">生产的原材料会被组合起来，匹配一个可能性列表，匹配上以后才可以调用Initialize</param>
	/// <param name="step">第一个生产步骤，这个步骤会由生产原材料产生</param>
	public void Initialize(List<DishConfig> pds, DishConfig.ProductionStep step, Equipment equipment) {
		// The list is kept by reference, not copied; later filtering replaces or edits it, so
		// callers should not reuse the list they pass in.
		possibleDishes = pds;
		// Step indices start at 1 here, and Update indexes config steps with this value directly,
		// so a step list must have at least curStepIdx + 1 entries.
		curStepIdx = 1;
		
		bCooking = true;
		
		curEquipment = equipment;

		StartNewStep(step);

	}

	#region Util
	/// <summary>
	/// Must run before StartNewStep, which overwrites curStepStatus; reversing them would record
	/// the new, empty step instead of the finished one.
	/// </summary>
	void EndCurStep() {
		Logger.Log("Step of order " + curStepStatus.stepConfg.order + " took " + timeInCurrentStep + " seconds");
		curStepStatus.timeTaken = timeInCurrentStep;
		stepsCompleted.Add(curStepStatus);
		curStepIdx++;
	}

	void StartNewStep(DishConfig.ProductionStep step) {
		curStepStatus = new Dish.StepStatus();
		curStepStatus.equipmentInUse = curEquipment;
		curStepStatus.stepConfg = step;

		timeInCurrentStep = 0;
	}
	#endregion


	#region Update
	/// <summary>
	/// 刷新可生产的配方
	/// </summary>
	/// <returns><c>true</c>, 操作成功 , <c>false</c>操作失败</returns>
	/// <param name="step">Step.</param>
	public bool RefreshPossibleDishes(DishConfig.ProductionStep step) {
		//检查上一步是否已经完成，如果未完成，直接返回失败信息
		if(!curStepStatus.bReadyGoNextStep) {
			// The previous step has not met its time requirement yet, so the player is told and no
			// state changes.
			UIUtil.ShowToast( App.StringResCtrl.GetMutiText("battle_text_8"));
			return false;
		}

		//如果用户正在按下同一个配料，不做任何事情，返回失败信息
		if(step.ingredientID == curStepStatus.stepConfg.ingredientID) {
			return false;
		}

		//检查用户下一步的操作是否会跟可能的配方匹配
		List<DishConfig> newDishes = GetDishesConfByStep(step);
		
		//如果有可以继续的配方，进入生产下一步
		//否则，返回操作失败的信息
		if(newDishes.Count > 0) {
			// Narrowing only happens on a match; on zero matches the old candidates are kept so a
			// wrong tap does not fail the production.
			possibleDishes = newDishes;
			EndCurStep();
			StartNewStep(step);
			//调试输出
			if(possibleDishes.Count == 1) {
				Logger.LogYellow("the dish in production is " + possibleDishes[0].name);
			}
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 自动继续下一步
	/// </summary>
	void ContinueNextStep() {
		//并且仅在一种可能性的情况下自动继续下一步
		if(possibleDishes.Count == 1) {
			// The next step is located by its order field, not by list position, so config steps
			// may be stored in any order.
			int nextStepOrder = curStepIdx + 1;
			DishConfig dConfig = possibleDishes[0];
			DishConfig.ProductionStep nextStep = null;
			for(int i = 0; i < dConfig.steps.Count; i++) {
				if(dConfig.steps[i].order == nextStepOrder) {
					nextStep = dConfig.steps[i];
					break;
				}
			}
			if(nextStep != null) {
				EndCurStep();
				StartNewStep(nextStep);
			} else {
				// No step with the next order exists, so the recipe is finished and the equipment
				// is told to wrap up.
				curStepStatus.equipmentInUse.FinishAutoProduction();
			}
		}
	}

	/// <summary>
	/// 根据step来选择合适的菜谱
	/// </summary>
	/// <returns>The dishes conf by step.</returns>
	/// <param name="step">Step.</param>
	List<DishConfig> GetDishesConfByStep(DishConfig.ProductionStep step) {
		List<DishConfig> res = new List<DishConfig>();
		foreach(DishConfig cfg in possibleDishes) {
			for(int i = 0; i < cfg.steps.Count; i ++) {
				// A step flagged bIgnoreOrder matches any order in possibleOrders; otherwise its
				// order must equal the step's order exactly.
				if((cfg.steps[i].bIgnoreOrder && cfg.steps[i].possibleOrders.Contains(step.order)) || (!cfg.steps[i].bIgnoreOrder && cfg.steps[i].order == step.order)) {
					if(cfg.steps[i].ingredientID == step.ingredientID && cfg.steps[i].equipmentID == step.equipmentID && cfg.steps[i].gestureID == step.gestureID) {
						// A config is added once even if several of its steps match the same input.
						res.Add(cfg);
						break;
					} 
				}
			}
		}
		return res;
	}
	
	/// <summary>
	/// 每个Update，检查是否有有时间限制的生产步骤超时，检查总的半成品生产是否超时
	/// </summary>
	public void Update() {
		if(!bCooking) {
			return;
		}
		
		//当前步骤用时计数
		timeInCurrentStep += 0.034f;

		//遍历所有可能的半成品配方
		DishConfig fastestConfig = null;
		List<DishConfig> exceedsDish = new List<DishConfig>();
		if(possibleDishes.Count > 0) {
			if(possibleDishes.Count == 1) {
				fastestConfig = possibleDishes[0];
				//根据配方中的配置检查是否超时
				if(fastestConfig.steps[curStepIdx].bTimeLimit) {
					if(timeInCurrentStep > curStepStatus.equipmentInUse.LevelConfig.productionStepTime) {
						curStepStatus.bReadyGoNextStep = true;
					}
					
					//如果超时即可继续，并且已超时，自动进入下一步骤
					if(curStepStatus.stepConfg.bAutoNextStep) {
						if(curStepStatus.bReadyGoNextStep) {
							ContinueNextStep();
						}
					}
				} else {
					curStepStatus.bReadyGoNextStep = true;
				}
				
				//检查总的半成品生产是否已经超时
				if(fastestConfig.bTotalTimeLimit) {
					if(totalTimeOfProduction > fastestConfig.maxTotalTime) {
						Fail();
						return;
					}
				}
			} else {
				for (int i = 0; i < possibleDishes.Count; i++) {
					fastestConfig = possibleDishes[i];
					//根据配方中的配置检查是否超时
					if(fastestConfig.steps[curStepIdx].bTimeLimit) {
						if(timeInCurrentStep > curStepStatus.equipmentInUse.LevelConfig.productionStepTime) {
							curStepStatus.bReadyGoNextStep = true;
						}

						if(timeInCurrentStep > curStepStatus.stepConfg.maxTime) {
							exceedsDish.Add(fastestConfig);
						}
					} else {
						curStepStatus.bReadyGoNextStep = true;
					}
				
					//检查总的半成品生产是否已经超时
					if(fastestConfig.bTotalTimeLimit) {
						if(totalTimeOfProduction > fastestConfig.maxTotalTime) {
							Fail();
							return;
						}
					}
				}
			}
		}

		// Candidates are removed after the loop, not inside it, so iteration over possibleDishes
		// is not disturbed; an empty result means no recipe can still be made.
		if(exceedsDish.Count > 0) {
			for (int i = 0; i < exceedsDish.Count; i++) {
				possibleDishes.Remove(exceedsDish[i]);
			}
			if(possibleDishes.Count == 0) {
				Fail();
				return;
			}
		}

		//总的生产时间计数
		totalTimeOfProduction += 0.034f;
	}

	#endregion
	
	/// <summary>
	/// 生产失败
	/// </summary>
	public void Fail() {
		bCooking = false;
		bFailed = true;
		
		CurEquipment.ProductFailed();
	}
	
	/// <summary>
	/// 结束生产
	/// </summary>
	public void StopCooking() {
		bCooking = false;
		Logger.Log(Name + " stop cooking,  total time is " + totalTimeOfProduction);
	}
	
	public DishConfig Config {
		get {
			if(possibleDishes.Count == 1) {
				return possibleDishes[0];
			}
			return null;
		}
	}
	
	public List<Dish.StepStatus> StepsCompleted {
		get {
			return stepsCompleted;
		}
	}
	
	public Equipment CurEquipment {
		get {
			return curEquipment;
		}
		set {
			curEquipment = value;
		}
	}
	
	/// <summary>
	/// 当可能的配方只有一种时，返回确定的配方名称，否则返回空字符串
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		get {
			if(possibleDishes.Count == 1) {
				return possibleDishes[0].name;
			} else {
				return string.Empty;
			}
		}
	}
	
	/// <summary>
	/// 百分比的时间流逝
	/// 如果配方有总时间限制，则返回总生产时间 / 配方规定的总时间
	/// 否则返回当前步骤用时 / 设备规定的步骤时间
	/// </summary>
	/// <value>The time ratio.</value>
	public float TimeRatio {
		get {
            // Returns on the first candidate, so only possibleDishes[0] decides the ratio; an
            // empty list yields 1.
            for (int i = 0; i < possibleDishes.Count; i++)
            {
                DishConfig fastestConfig = possibleDishes[i];
                if (fastestConfig.bTotalTimeLimit)
                {
                    return totalTimeOfProduction / fastestConfig.maxTotalTime;
                }
                else
                {
                    return timeInCurrentStep / curStepStatus.equipmentInUse.LevelConfig.productionStepTime;
                }
            }
            return 1;

        }
	}
	
	public string GetFirstUsedIngredient() {
		// Subtracting 30000 turns an ingredient ID into its short code, e.g. 30025 becomes 25.
		return ((stepsCompleted.Count  > 0  ? stepsCompleted[0].stepConfg.ingredientID : curStepStatus.stepConfg.ingredientID) - 30000).ToString();
	}
	
	/// <summary>
	/// Gets the used ingredients combination. 
	/// this should return a string that contains all the ingredients used in the dish
	/// each id of ingredient is 5 digits like 30002 and 30025
	/// next transform this 5-digit string to 4-digit string, the result should be 0002 and 0025
	/// then write the 4-digit strings end - to - end from the start of a 32-digit string of zeros,
	/// the result should be 00020025 followed by zeros
	/// </summary>
	/// <returns>The used ingredients combination.</returns>
	public string GetUsedIngredientsCombination() {
		// 32 characters hold at most eight 4-digit codes; more than seven completed steps plus the
		// current one overflow the array.
		char[] eightZeros = new char[32];
		int i = 0;
		for(i = 0 ; i < 32; i ++) {
			eightZeros[i] = '0';
		}
		int curIdx = 0;
		for(i = 0; i < stepsCompleted.Count; i ++) {
			char[] fourDigits = SysUtil.GetFourDigitsString(stepsCompleted[i].stepConfg.ingredientID - 30000).ToCharArray();
			for(int j = 0; j < 4; j ++) {
				eightZeros[j + curIdx] = fourDigits[j];
			}
			curIdx += 4;
		}
		// The current, unfinished step is appended after the completed ones, e.g. completed 30002
		// then current 30025 gives "00020025" followed by 24 zeros.
		char[] curFourDigits = SysUtil.GetFourDigitsString(curStepStatus.stepConfg.ingredientID - 30000).ToCharArray();
		for(int j = 0; j < 4; j ++) {
			eightZeros[j + curIdx] = curFourDigits[j];
		}
		return new string(eightZeros);
	}

	public DishConfig GetPossibleDishCanServe() {
		for (int i = 0; i < possibleDishes.Count; i++) {
			DishConfig dc = possibleDishes[i];
			if(IsDishCanServe(dc)) {
				return dc;
			}
		}
		return null;
	}

	/// <summary>
	/// A dish can be served when every non-empty step of its config appears among the steps done so
	/// far, in any order; extra steps done are allowed.
	/// </summary>
	bool IsDishCanServe(DishConfig dc) {
		bool bRes = true;

		List<DishConfig.ProductionStep> stps = new List<DishConfig.ProductionStep>();

		for (int i = 0; i < stepsCompleted.Count; i++) {
			stps.Add(stepsCompleted[i].stepConfg);
		}
		stps.Add(curStepStatus.stepConfg);

		for (int i = 0; i < dc.steps.Count; i++) {
			DishConfig.ProductionStep stp = dc.steps[i];
			// A step with equipment, ingredient and gesture all 0 is treated as a placeholder and
			// is not required.
			if(stp.equipmentID == 0 && stp.ingredientID == 0 && stp.gestureID == 0) {
				continue;
			} else {
				bool bExist = false;
				for (int j = 0; j < stps.Count; j++) {
					DishConfig.ProductionStep curStp = stps[j];
					if(stp.equipmentID == curStp.equipmentID && stp.ingredientID == curStp.ingredientID && stp.gestureID == curStp.gestureID) {
						bExist = true;
					}
				}
				if(!bExist) {
					bRes = false;
					break;
				}
			}
		}
		return bRes;
	}


}
