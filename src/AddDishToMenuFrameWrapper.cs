/*
 * Fills the add-dish frame's grid once, at Start, for the frame's current shop. It first adds an
 * item for each dish type named by the skills of each chef on the shop's staff that is not yet on
 * the menu, built as a fresh view with the ingredient price and popularity 1. It then adds an item
 * for each dish already on the menu. Nothing is built if the prefab fails to load or the active
 * state is not a build state with a player company.
 */
using UnityEngine;
using System.Collections.Generic;

public class AddDishToMenuFrameWrapper : GUIFrameWrapper 
{
	public UIGrid grid;
	public UILabel lb_title;
  
	void Start()
	{
		RefreshUI();
	}

	private void RefreshUI()
	{

		GameObject prefab = Resources.Load("UI/DishItem") as GameObject;
		if (prefab == null)
		{
			Logger.LogError("cannot load prefab of employee item");
			return;
		}

		lb_title.text = "Add Dish to  Menu of " + AddDishToMenuFrame.currentShop.Data.name;

		BuildState state = App.Game.GameStateMgr.ActiveState as BuildState;
		if (null != state && null != state.PlayerCompany)
		{
			List<PBViewDish> dishesOnMenu = new List<PBViewDish>();
			dishesOnMenu.AddRange(AddDishToMenuFrame.currentShop.Data.dishesOnMenu);

			for (int i = 0; i < AddDishToMenuFrame.currentShop.Staff.Count; i++)
			{
				Employee et = AddDishToMenuFrame.currentShop.Staff[i];
				if (EmployeeTitle.chef == et.Title)
				{
					List<PBViewEmployeeSkill> skills = et.Data.chef_skills;

					for (int j=0;j < skills.Count;j ++)
					{
						PBViewEmployeeSkill pbSkill = skills[j];
						SkillConfig spec = App.Game.GDHolder.GetSkillConfig(pbSkill.id);
						if(spec != null)
						{
							List<int> dishTypes = spec.dishes;

							for(int k=0;k < dishTypes.Count;k ++)
							{
								int dishType = dishTypes[k];

								// Only the menu is checked, so a dish type named by two skills or
								// two chefs gets an item for each.
								if(!AddDishToMenuFrame.currentShop.IsDishOnMenu(dishType))
								{
									GameObject anItem = GameObject.Instantiate(prefab) as GameObject;
									anItem.transform.parent = this.grid.transform;
									anItem.transform.localScale = new Vector3(1f, 1f, 1f);
									anItem.transform.localPosition = Vector3.zero;

									DishOnMenuItem item = anItem.GetComponent<DishOnMenuItem>();

									PBViewDish pbDish = new PBViewDish();

									DishConfig dish = App.Game.GDHolder.GetDishConfig(dishType);

									pbDish.type = dishType;
									pbDish.price = dish.GetIngredientPrice();
									pbDish.name = dish.name;
									pbDish.popularity = 1;

									// Offered dishes pass false and NORMAL; the loop below passes
									// true and LOST for dishes already on the menu.
									item.Initialize (pbDish, false, (int)QualityLabel.NORMAL);
								}
							}
						}
					}
				}
			}

			for (int i = 0; i < dishesOnMenu.Count; ++i)
			{
				GameObject anItem = GameObject.Instantiate(prefab) as GameObject;
				anItem.transform.parent = this.grid.transform;
				anItem.transform.localScale = new Vector3(1f, 1f, 1f);
				anItem.transform.localPosition = Vector3.zero;

				DishOnMenuItem item = anItem.GetComponent<DishOnMenuItem>();

				item.Initialize(dishesOnMenu[i], true, (int)QualityLabel.LOST);
			}
			// Reposition runs once, after every item is parented to the grid, so the layout
			// includes them all.
			this.grid.Reposition();
		}
	}
}
