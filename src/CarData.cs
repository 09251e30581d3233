/*
 * Describes one car model: its base stats, upgrade caps, camera and exhaust placement, and the
 * colors, decals and tires it can use. The serialized fields hold fixed per-model data. Purchase
 * state, upgrade levels and last cosmetic choices live in DataController, keyed by the model
 * string. Upgrade prices and upgraded stats are recomputed on each read from the price, the base
 * stat and the current stored level.
 */
using UnityEngine;
using System;

[Serializable]
public class CarData {
	public string model;
	/// <summary>
	/// Excluded from serialization, so this value is not read along with the other fields.
	/// </summary>
	[NonSerialized] public int index;
	public int price;
	public bool hasExtraLife = false;
	public float xRotationFactor = 3.15f;
	public float maxSpeed;
	public float braking;
	public float handling;
	public float acceleration;
	public float nitro;
	public int maxSpeedMaxUpgrades;
	public int brakingMaxUpgrades;
	public int handlingMaxUpgrades;
	public int accelerationMaxUpgrades;
	public int nitroMaxUpgrades;
	public int engineSoundID;
	public float enginePitchModifier;
	public Vector2 size;
	public Vector3 hoodCameraOffset;
	public Vector3 backCameraOffset;
	public Vector3[] exhaustPositions;
	public CarColor[] availableColors;
	public CarDecal[] availableDecals;
	public CarTire[] availableTires;

	/// <summary>
	/// These methods only forward to DataController with the model string, so any two CarData
	/// objects with the same model share upgrade levels.
	/// </summary>
	public void increaseAccelerationUpgradeLevel() {
		DataController.instance.increaseAccelerationUpgradeLevel(model);
	}

	public void increaseBrakingUpgradeLevel() {
		DataController.instance.increaseBrakingSpeedUpgradeLevel(model);
	}

	public void increaseHandlingUpgradeLevel() {
		DataController.instance.increaseStrafeSpeedUpgradeLevel(model);
	}

	public void increaseMaxSpeedUpgradeLevel() {
		DataController.instance.increaseMaxSpeedUpgradeLevel(model);
	}

	public void increaseNitroUpgradeLevel() {
		DataController.instance.increaseNitroUpgradeLevel(model);
	}

	public int accelerationUpgradeLevel{
		get{return DataController.instance.getAccelerationUpgradeLevelForCar(model);}
	}

	public int brakingUpgradeLevel{
		get{return DataController.instance.getBrakingUpgradeLevelForCar(model);}
	}

	public int handlingUpgradeLevel{
		get{return DataController.instance.getHandlingUpgradeLevelForCar(model);}
	}

	public bool isPurchased {
		// A car with price 0 always counts as purchased, whatever is stored. The setter still
		// writes the stored flag.
		get {return price == 0 || DataController.instance.isCarPurchased(model);}
		set {DataController.instance.setCarPurchased(model, value);}
	}

	public CarColor lastSelectedColor {
		get {
			var id = DataController.instance.getLastSelectedColorForCar(model);
			// The stored id is used directly as an array index, so it must lie within
			// availableColors or this throws IndexOutOfRangeException.
			return availableColors[id];
		}
		set {DataController.instance.setLastSelectedColorForCar(model, value.index);}
	}

	public CarDecal lastSelectedDecal {
		get {
			var id = DataController.instance.getLastSelectedDecalForCar(model);
			return availableDecals[id];
		}
		set {DataController.instance.setLastSelectedDecalForCar(model, value.index);}
	}

	public CarTire lastSelectedTire {
		get {
			var id = DataController.instance.getLastSelectedTiresForCar(model);
			return availableTires[id];
		}
		set {DataController.instance.setLastSelectedTiresForCar(model, value.index);}
	}

	public CarTire lowPolyTires {
		get {
			// Builds a new tire on every read, with only folder set; it is not one of
			// availableTires.
			var t = new CarTire ();
			t.folder = "lowpoly";
			return t;
		}
	}

	public int maxSpeedUpgradeLevel{
		get{return DataController.instance.getMaxSpeedUpgradeLevelForCar(model);}
	}

	public int nitroUpgradeLevel{
		get{return DataController.instance.getNitroUpgradeLevelForCar(model);}
	}

	public int upgradeAccelerationPrice {
		get {
			// Cost grows linearly with level, then rounds down to a multiple of 100. With price
			// 2500 at level 1: 250 + 125 = 375, 375 / 100 = 3.75, floored to 3, giving 300.
			return Mathf.FloorToInt((this.price/10f + this.accelerationUpgradeLevel*this.price/20f)/100f)*100;
		}
	}

	public int upgradeBrakingPrice {
		get {
			// Braking uses price/15 plus level × price/30, so it costs two thirds of the
			// acceleration price before rounding.
			return Mathf.FloorToInt((this.price/15f + this.brakingUpgradeLevel*this.price/30f)/100f)*100;
		}
	}

	public float upgradedAcceleration {
		get {
			// Each level adds topAcceleration × 0.03, here 100 × 0.03 = 3.
			return acceleration + (accelerationUpgradeLevel * Constants.topAcceleration)*0.03f;
		}
	}

	public float upgradedBraking {
		get {
			// Each level adds topBraking × 0.03, here 250 × 0.03 = 7.5.
			return braking + (brakingUpgradeLevel * Constants.topBraking)*0.03f;
		}
	}

	public float upgradedHandling {
		get {
			// As with the other stats, each handling level adds 3% of the top value to the base.
			return handling + (handlingUpgradeLevel * Constants.topHandling)*0.03f;
		}
	}

	public float upgradedMaxSpeed {
		get {
			// Each level adds topMaxSpeed × 0.03, here 260 × 0.03 = 7.8.
			return maxSpeed + (maxSpeedUpgradeLevel * Constants.topMaxSpeed)*0.03f;
		}
	}

	public float upgradedNitro {
		get {
			// Nitro rises by a flat 1 per level, with no scaling by a top value.
			return nitro + (nitroUpgradeLevel * 1f);
		}
	}

	public int upgradeHandlingPrice {
		get {
			return Mathf.FloorToInt((this.price/10f + this.handlingUpgradeLevel*this.price/20f)/100f)*100;
		}
	}

	public int upgradeMaxSpeedPrice {
		get {
			return Mathf.FloorToInt((this.price/10f + this.maxSpeedUpgradeLevel*this.price/20f)/100f)*100;
		}
	}

	public int upgradeNitroPrice {
		get {
			// Nitro uses the steepest rate: price/5 plus level × price/10. With price 10000 at
			// level 2: 2000 + 2000 = 4000.
			return Mathf.FloorToInt((this.price/5f + this.nitroUpgradeLevel*this.price/10f)/100f)*100;
		}
	}
}
