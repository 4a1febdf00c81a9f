/*
 * Gathers per-level battle statistics by subscribing to events. LevelStatics hooks manager start,
 * finish and new-customer events and creates a CustomerStatics per customer, which counts anger,
 * service and payments. It also tallies dishes, ingredients and equipment uses by config id in
 * lists of counters. Burned, discarded and reputation counts and combo streaks are kept directly,
 * and the Get methods sum or look up these values when asked.
 */
using System.Collections.Generic;

/// <summary>
/// 每位客人的统计信息：客人是否生气，付了多少钱。
/// 将来要扩展新的统计项，可在这个类中添加成员，并在注册回调函数中处理。
/// </summary>
public class CustomerStatics {
	private Customer customer;
	
	int number_customersGetAngry;
	int number_customersGetServed;
	int totalMoney;
	
	/// <summary>
	/// Subscribes to the customer's events at construction, so counting starts only from this
	/// point.
	/// </summary>
	public CustomerStatics(Customer c)
	{
		customer = c;
		c.OnGetAngry += OnGetAngry;
		c.OnGetServed += OnGetServed;
		c.OnPay += OnPay;
	}
	
	public void OnGetAngry()
	{
		number_customersGetAngry++;
	}
	
	public void OnGetServed()
	{
		number_customersGetServed++;
	}
	
	/// <summary>
	/// Adds each payment as given, so several payments accumulate.
	/// </summary>
	private void OnPay(int price)
	{
		totalMoney += price;
	}
	
	public int PaidMoney
	{
		get
		{
			return totalMoney;
		}
	}
	
	public int CustomersGetServed
	{
		get
		{
			return number_customersGetServed;
		}
	}
	
	public int CustomersGetAngry
	{
		get
		{
			return number_customersGetAngry;
		}
	}
}

/// <summary>
/// Counter for one dish id; it starts at 1 because it is created for the first completion.
/// </summary>
public class DishStatics {
	private int type;
	private int count;

	public DishStatics(Dish d) {
		type = d.Config.id;
		count = 1;
	}

	public int DishType {
		get {
			return type;
		}
	}

	public int DishCount {
		get {
			return count;
		}
		set {
			count = value;
		}
	}
}

public class IngredientStatics {
	private int type;
	private int count;

	/// <summary>
	/// Also used for equipment usage, where type holds the equipment config id.
	/// </summary>
	public IngredientStatics(int type) {
		this.type = type;
		count = 1;
	}

	public int Type {
		get {
			return type;
		}
	}

	public int Count {
		get {
			return count;
		}
		set {
			count = value;
		}
	}
}

public class ComboStatics {
	private int count;

	/// <summary>
	/// Begins at 1; AddCombo overwrites it with the streak length.
	/// </summary>
	public ComboStatics() {
		count = 1;
	}

	public int Count {
		get {
			return count;
		}
		set {
			count = value;
		}
	}
}

/// <summary>
/// 每关的统计信息：客人数目，总钱数，平均生气数。
/// 将来要扩展新的统计项，可在这个类中添加成员，并在注册回调函数中处理
/// </summary>
public class LevelStatics {
	private BattleMgr battleManager;
	List<CustomerStatics> customers = new List<CustomerStatics>();
	List<IngredientStatics> ingredients = new List<IngredientStatics>();
	List<DishStatics> dishes = new List<DishStatics>();
	List<IngredientStatics> equipments = new List<IngredientStatics>();
	List<ComboStatics> combos = new List<ComboStatics>();
	int dishesBurned;
	int dishesDiscarded;
	int reputation;

	public LevelStatics(BattleMgr manager)
	{
		manager.OnStart += OnStart;
		manager.OnFinish += OnFinish;
		manager.OnAddCustomer += OnAddCustomer;

		dishesBurned = 0;
		dishesDiscarded = 0;
		reputation = 0;
	}
	
	/// <summary>
	/// Each Add call adds one more subscription, so registering the same object twice makes each of
	/// its events count twice.
	/// </summary>
	public void AddEquipmentStatics(Equipment e)
	{
		e.OnProductBurned += OnProductBurned;
	}
	
	public void AddIngredientStatics(Ingredient ing) {
		ing.OnIngredientUsed += OnAddIngredient;
	}

	public void AddDishStatics(Dish d) {
		d.OnDishCompleted += OnDishCompleted;
	}

	public void AddEquipUseStatics(Equipment e) {
		e.OnEquipmentUsed += OnUseEquipment;
	}
	
	void OnStart()
	{
	}
	
	void OnFinish()
	{
	}
	
	void OnProductBurned()
	{
		dishesBurned++;
	}
	
	public void OnReputationChange(int delta)
	{
		reputation += delta;
	}
	
	public void OnDishDiscarded()
	{
		dishesDiscarded++;
	}
	
	void OnAddCustomer(Customer c)
	{
		CustomerStatics cs = new CustomerStatics(c);
		customers.Add(cs);
	}

	/// <summary>
	/// Linear search by config id: an existing entry is incremented, otherwise a new one starts at
	/// 1. For example, using ingredient 30002 three times leaves one entry with count 3.
	/// </summary>
	void OnAddIngredient(Ingredient ing) {
		bool bExist = false;
		for(int i = 0; i < ingredients.Count; i ++) {
			if(ingredients[i].Type == ing.Config.id) {
				bExist = true;
				ingredients[i].Count ++;
				break;
			}
		}
		
		if(!bExist) {
			IngredientStatics s = new IngredientStatics(ing.Config.id);
			ingredients.Add(s);
		}
	}
	
	void OnUseEquipment(Equipment e) {
		bool bExist = false;
		for(int i = 0; i < equipments.Count; i ++) {
			if(equipments[i].Type == e.Config.id) {
				bExist = true;
				equipments[i].Count ++;
				break;
			}
		}
		
		if(!bExist) {
			IngredientStatics s = new IngredientStatics(e.Config.id);
			equipments.Add(s);
		}
	}
	
	void OnDishCompleted(Dish d) {
		bool bExist = false;
		for(int i = 0; i < dishes.Count; i ++) {
			if(dishes[i].DishType == d.Config.id) {
				bExist = true;
				dishes[i].DishCount ++;
				break;
			}
		}
		
		if(!bExist) {
			DishStatics ds = new DishStatics(d);
			dishes.Add(ds);
		}
	}

	/// <summary>
	/// 开始菜品本身就是一个成品直接添加完成
	/// </summary>
	/// <param name="d">完成的菜品</param>
	public void AddDishCompletedDirectly (Dish d)
	{
		// Feeds a dish into the same tally without going through its completion event.
		OnDishCompleted (d);
	}

	/// <summary>
	/// Only customer records are dropped; the dish, ingredient, equipment and combo lists and the
	/// burned, discarded and reputation counters keep their values.
	/// </summary>
	public void Clear()
	{
		customers.Clear();
	}
	
	/// <summary>
	/// Sums across all customers, so a customer served twice adds 2.
	/// </summary>
	public int GetCustomerServed()
	{
		int count = 0;
		foreach(CustomerStatics cs in customers)
		{
			count += cs.CustomersGetServed;
		}
		return count;
	}
	
	public int GetDishesBurned()
	{
		return dishesBurned;
	}
	
	public int GetDishDiscarded()
	{
		return dishesDiscarded;
	}
	
	public int GetReputation()
	{
		return reputation;
	}
	
	public int GetCustomerAngry()
	{
		int count = 0;
		foreach(CustomerStatics cs in customers)
		{
			count += cs.CustomersGetAngry;
		}
		return count;
	}
	
	public int GetTotalPay()
	{
		int pay = 0;
		foreach(CustomerStatics cs in customers)
		{
			pay += cs.PaidMoney;
		}
		return pay;
	}

	/// <summary>
	/// Returns 0 for a dish id that was never completed.
	/// </summary>
	public int GetDishCompletedByType(int type) {
		int count = 0;
		for(int i = 0; i < dishes.Count; i ++) {
			if(dishes[i].DishType == type) {
				count = dishes[i].DishCount;
				break;
			}
		}
		return count;
	}

	public int GetIngredientUsedByType(int type) {
		int count = 0;
		for(int i = 0; i < ingredients.Count; i ++) {
			if(ingredients[i].Type == type) {
				count = ingredients[i].Count;
				break;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the live list, so changes made by callers alter the statistics.
	/// </summary>
	public List<IngredientStatics> GetIngredientStatics() {
		return ingredients;
	}

	public int GetEquipmentUsedByType(int type) {
		int count = 0;
		for(int i = 0; i < equipments.Count; i ++) {
			if(equipments[i].Type == type) {
				count = equipments[i].Count;
				break;
			}
		}
		return count;
	}

	public void AddCombo(int count) {
		ComboStatics cs = new ComboStatics();
		cs.Count = count;
		combos.Add(cs);
	}

	/// <summary>
	/// Counts streaks, not their lengths: after AddCombo(3) and AddCombo(5) this gives 2 and
	/// GetMaxComboCount gives 5, or 0 when there are no streaks.
	/// </summary>
	public int GetComboTimes() {
		return combos.Count;
	}

	public int GetMaxComboCount() {
		int count = 0;
		foreach(ComboStatics cs in combos) {
			if(cs.Count > count) {
				count = cs.Count;
			}
		}
		return count;
	}
}
