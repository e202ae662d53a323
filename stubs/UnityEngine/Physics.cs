// Stand-in for UnityEngine.Physics, Collision and ContactPoint (Unity engine, not available here): a plain physics step over box colliders, rigidbodies and wheels, and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the contact point is carried; Unity's ContactPoint also reports a normal, the
    /// separation and both colliders.
    /// </summary>
    public struct ContactPoint
    {
        internal Vector3 _point;
        public Vector3 point => _point;
    }

    /// <summary>
    /// Unity's Collision also exposes the other collider, rigidbody, transform, impulse and contact
    /// count; here only the other object, the relative velocity and a single contact are filled in.
    /// </summary>
    public class Collision
    {
        internal GameObject _gameObject;
        internal Vector3 _relativeVelocity;
        internal ContactPoint[] _contacts;

        public GameObject gameObject => _gameObject;
        public Vector3 relativeVelocity => _relativeVelocity;
        public ContactPoint[] contacts => _contacts;
    }

    public class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        // Tuning of the plain car model (see WheelCollider): torque / radius * DriveGain is the drive
        // or brake force of a wheel, at most Grip * stiffness * its load.
        internal const float DriveGain = 4f, Grip = 1.5f, RollingResistance = 0.02f, YawResponse = 10f,
            GroundFriction = 0.6f, StepHeight = 0.3f;

        // A collider's box in world space for this step.
        sealed class Box
        {
            public Collider col;
            public Rigidbody rb;
            public bool trigger;
            public Vector3 c, h;
            public Vector3[] ax = new Vector3[3];
        }

        static readonly List<Box> boxes = new List<Box>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<WheelCollider> wheels = new List<WheelCollider>();
        static HashSet<(Object, Object)> touching = new HashSet<(Object, Object)>();
        static HashSet<(Object, Object)> inTriggers = new HashSet<(Object, Object)>();
        static readonly List<(GameObject, string, object)> messages = new List<(GameObject, string, object)>();

        internal static void Reset()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            touching.Clear();
            inTriggers.Clear();
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            Collect();
            foreach (Rigidbody rb in bodies)
            {
                if (!rb.isKinematic) continue;
                Vector3 p = rb.transform.position;
                rb.kinematicVelocity = rb.seen ? (p - rb.lastPosition) * (1f / dt) : Vector3.zero;
                rb.lastPosition = p;
                rb.seen = true;
            }
            var nowTouching = new HashSet<(Object, Object)>();
            foreach (Rigidbody rb in bodies)
            {
                rb.seen = rb.isKinematic;
                if (!rb.isKinematic) Integrate(rb, dt, nowTouching);
                rb.force = Vector3.zero;
                rb.torque = Vector3.zero;
            }
            touching = nowTouching;
            Triggers();
            var send = messages.ToArray();
            messages.Clear();
            // Only OnCollisionEnter and OnTriggerEnter are ever queued, so scripts get no Stay or
            // Exit messages, which Unity sends while contacts last and when they end.
            foreach (var (go, method, arg) in send)
                if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void Collect()
        {
            boxes.Clear(); bodies.Clear(); wheels.Clear();
            foreach (GameObject go in GameObject.all)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    // Only box colliders take part in collisions and raycasts, and wheel colliders
                    // only in the car model; Unity also simulates sphere, capsule, mesh and
                    // terrain colliders.
                    if (c is Rigidbody rb) bodies.Add(rb);
                    else if (c is WheelCollider wc) { if (wc.enabled) wheels.Add(wc); }
                    else if (c is BoxCollider bc && bc.enabled)
                    {
                        Box b = new Box { col = bc, rb = bc.attachedRigidbody, trigger = bc.isTrigger };
                        Place(b);
                        boxes.Add(b);
                    }
                }
            }
        }

        static void Place(Box b)
        {
            BoxCollider bc = (BoxCollider)b.col;
            Transform t = bc.transform;
            Vector3 s = bc.LossyScale();
            Quaternion q = t.rotation;
            b.c = t.position + q * Vector3.Scale(bc.center, s);
            Vector3 size = Vector3.Scale(bc.size, s);
            b.h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            b.ax[0] = q * Vector3.right; b.ax[1] = q * Vector3.up; b.ax[2] = q * Vector3.forward;
        }

        static bool Blocks(Box b, Rigidbody self) => !b.trigger && (self == null || b.rb != self);

        // ---- one rigidbody ----

        static void Integrate(Rigidbody rb, float dt, HashSet<(Object, Object)> nowTouching)
        {
            Transform t = rb.transform;
            Vector3 pos = t.position;
            Quaternion rot = t.rotation;
            float m = Math.Max(rb.mass, 1e-4f);
            Vector3 up = rot * Vector3.up, fwd = rot * Vector3.forward, right = rot * Vector3.right;
            Vector3 com = pos + rot * rb.centerOfMass;
            Vector3 v = rb.velocity, w = rb.angularVelocity;
            Vector3 force = rb.force + (rb.useGravity ? gravity * m : Vector3.zero);
            Vector3 torque = rb.torque;

            // Wheels: suspension at the contact points, drive and braking along the car.
            var own = new List<WheelCollider>();
            foreach (WheelCollider wc in wheels) if (wc.attachedRigidbody == rb) own.Add(wc);
            float minZ = float.MaxValue, maxZ = float.MinValue;
            foreach (WheelCollider wc in own)
            {
                float z = Vector3.Dot(wc.Top() - pos, fwd);
                minZ = Math.Min(minZ, z); maxZ = Math.Max(maxZ, z);
            }
            float wheelBase = maxZ - minZ > 0.5f ? maxZ - minZ : 2.5f;
            int grounded = 0, steered = 0;
            float steerSum = 0f, brakeDv = 0f, gripAccel = 0f;
            Vector3 groundVel = Vector3.zero;
            foreach (WheelCollider wc in own)
            {
                Box hitBox = Probe(wc, rb);
                if (hitBox == null) { SpinInAir(wc, dt); continue; }
                grounded++;
                Vector3 wup = wc.transform.rotation * Vector3.up;
                Vector3 contact = wc.Top() - wup * wc.hitDistance;
                Vector3 gv = hitBox.rb != null ? hitBox.rb.SurfaceVelocity : Vector3.zero;
                groundVel += gv;
                Vector3 vp = v + Vector3.Cross(w, contact - com) - gv;
                // spring so that the body rests with the suspension half in
                float travel = Math.Max(wc.suspensionDistance, 0.05f);
                // Suspension stiffness and damping come from the body's weight and travel alone;
                // the wheel's suspensionSpring is never read, whereas Unity drives its suspension
                // with that spring, damper and target position.
                float k = m * gravity.magnitude / Math.Max(own.Count, 1) / (0.5f * travel);
                float damp = 1.4f * (float)Math.Sqrt(k * m / Math.Max(own.Count, 1));
                float compression = wc.radius + wc.suspensionDistance - wc.hitDistance;
                float load = Mathf.Clamp(k * compression - damp * Vector3.Dot(vp, wup), 0f, 4f * m * gravity.magnitude);
                force += wup * load;
                torque += Vector3.Cross(contact - com, wup * load);

                Vector3 wf = wc.transform.rotation * Quaternion.Euler(0f, wc.steerAngle, 0f) * Vector3.forward;
                Vector3 ws = Vector3.Cross(wup, wf);
                float vf = Vector3.Dot(vp, wf);
                // Of each friction curve only stiffness is used, as a scale on the fixed Grip;
                // Unity's tyre model also follows the extremum and asymptote slips and values.
                float limit = Grip * Math.Max(wc.forwardFriction.stiffness, 0f) * load;
                float drive = Mathf.Clamp(wc.motorTorque, -1e6f, 1e6f) / Math.Max(wc.radius, 0.01f) * DriveGain;
                float brake = Math.Min(wc.brakeTorque, 1e6f) / Math.Max(wc.radius, 0.01f) * DriveGain;
                WheelHit hit = new WheelHit { collider = hitBox.col };
                if (Math.Abs(drive) > limit)
                {
                    hit.forwardSlip = Math.Sign(drive) * Math.Min(1f, (Math.Abs(drive) - limit) / Math.Max(limit, 1f));
                    drive = Math.Sign(drive) * limit;
                }
                force += wf * drive;
                if (brake > limit)
                {
                    if (Math.Abs(vf) > 0.5f) hit.forwardSlip = -Math.Sign(vf);
                    brake = limit;
                }
                brakeDv += (Math.Max(brake, 0f) + RollingResistance * load) / m * dt;
                // a locked (handbraked) wheel slides and holds sideways only half as well
                bool locked = brake >= limit && limit > 0f && wc.brakeTorque > 0f;
                gripAccel += Grip * Math.Max(wc.sidewaysFriction.stiffness, 0f) * load / m * (locked ? 0.5f : 1f);
                hit.sidewaysSlip = Vector3.Dot(vp, ws) / Math.Max(Math.Abs(vf), 3f);
                wc.hit = hit;
                wc.rpmValue = locked ? 0f : (vf + hit.forwardSlip * 5f) / (2f * Mathf.PI * Math.Max(wc.radius, 0.01f)) * 60f;
                wc.spin = (wc.spin + wc.rpmValue * 6f * dt) % 360f;
                if (wc.steerAngle != 0f) { steered++; steerSum += wc.steerAngle; }
            }

            // Integrate forces (semi-implicit Euler).
            v += force * (dt / m);
            w += AngularAcceleration(rb, rot, torque, m) * dt;

            if (grounded > 0)
            {
                groundVel = groundVel * (1f / grounded);
                Vector3 vr = v - groundVel;
                float vf = Vector3.Dot(vr, fwd);
                vr -= fwd * (Math.Sign(vf) * Math.Min(Math.Abs(vf), brakeDv));
                float vs = Vector3.Dot(vr, right);
                vr -= right * (Math.Sign(vs) * Math.Min(Math.Abs(vs), gripAccel * dt));
                v = vr + groundVel;
                // Steering turns the body as a bicycle would, within what the tyres can hold.
                float target = 0f;
                if (steered > 0)
                {
                    float steer = steerSum / steered * Mathf.Deg2Rad;
                    target = vf * (float)Math.Tan(Mathf.Clamp(steer, -1.4f, 1.4f)) / wheelBase;
                    float maxRate = gripAccel / Math.Max(Math.Abs(vf), 0.1f);
                    target = Mathf.Clamp(target, -maxRate, maxRate);
                }
                float wu = Vector3.Dot(w, up);
                w += up * ((target - wu) * Math.Min(1f, YawResponse * dt * grounded / own.Count));
                // tyres on the ground damp pitching and rolling
                Vector3 tilt = w - up * Vector3.Dot(w, up);
                w -= tilt * Math.Min(1f, 4f * dt * grounded / own.Count);
            }

            v = v * (1f / (1f + rb.drag * dt));
            w = w * (1f / (1f + rb.angularDrag * dt));
            RigidbodyConstraints cons = rb.constraints;
            // Only FreezePositionX, FreezePositionZ and all three rotations frozen together take
            // effect; FreezePositionY and single rotation axes are ignored here, while Unity
            // honours each flag.
            if ((cons & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((cons & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((cons & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) w = Vector3.zero;

            pos += v * dt;
            float angle = w.magnitude * dt;
            if (angle > 1e-7f) rot = Quaternion.Normalize(Quaternion.AngleAxis(angle * Mathf.Rad2Deg, w) * rot);
            t.position = pos;
            t.rotation = rot;

            if (Resolve(rb, ref v, dt, nowTouching)) w = w * 0.9f;

            // Wheels as they now stand; a wheel pressed past its suspension lifts the body.
            float lift = 0f;
            foreach (WheelCollider wc in own)
                if (Probe(wc, rb) != null) lift = Math.Max(lift, wc.radius - wc.hitDistance);
            if (lift > 0f)
            {
                t.position = t.position + Vector3.up * lift;
                if (v.y < 0f) v.y = 0f;
                foreach (WheelCollider wc in own) Probe(wc, rb);
            }
            rb.velocity = v;
            rb.angularVelocity = w;
        }

        static void SpinInAir(WheelCollider wc, float dt)
        {
            wc.rpmValue = wc.brakeTorque > 0f ? 0f : wc.rpmValue * 0.99f;
            wc.spin = (wc.spin + wc.rpmValue * 6f * dt) % 360f;
        }

        // Casts the wheel's suspension ray; sets grounded, hitDistance and the hit collider.
        static Box Probe(WheelCollider wc, Rigidbody rb)
        {
            Vector3 top = wc.Top();
            Vector3 down = wc.transform.rotation * Vector3.down;
            float reach = wc.radius + wc.suspensionDistance;
            Box best = null;
            float bestD = reach;
            foreach (Box b in boxes)
            {
                if (!Blocks(b, rb)) continue;
                if (RayBox(top, down, b, true, out float d) && d <= bestD) { best = b; bestD = d; }
            }
            wc.grounded = best != null;
            wc.hitDistance = bestD;
            if (best != null) { WheelHit h = wc.hit; h.collider = best.col; wc.hit = h; }
            return best;
        }

        static Vector3 AngularAcceleration(Rigidbody rb, Quaternion rot, Vector3 torque, float m)
        {
            if (torque.sqrMagnitude < 1e-12f) return Vector3.zero;
            // Inertia of a solid box spanning the body's own colliders, in the body's axes.
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 pos = rb.transform.position;
            foreach (Box b in boxes)
            {
                if (b.rb != rb || b.trigger) continue;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = b.c + b.ax[0] * ((i & 1) == 0 ? -b.h.x : b.h.x) + b.ax[1] * ((i & 2) == 0 ? -b.h.y : b.h.y)
                        + b.ax[2] * ((i & 4) == 0 ? -b.h.z : b.h.z);
                    Vector3 l = inv * (corner - pos);
                    for (int a = 0; a < 3; a++) { min[a] = Math.Min(min[a], l[a]); max[a] = Math.Max(max[a], l[a]); }
                }
            }
            Vector3 size = min.x <= max.x ? max - min : Vector3.one;
            float sx = Math.Max(size.x, 0.3f), sy = Math.Max(size.y, 0.3f), sz = Math.Max(size.z, 0.3f);
            Vector3 lt = inv * torque;
            Vector3 la = new Vector3(lt.x / (m * (sy * sy + sz * sz) / 12f), lt.y / (m * (sx * sx + sz * sz) / 12f),
                lt.z / (m * (sx * sx + sy * sy) / 12f));
            return rot * la;
        }

        // Pushes the body's boxes out of the solid boxes they overlap: onto the top of one a little
        // below (resting on it), otherwise out along the shortest way (a side hit).
        static bool Resolve(Rigidbody rb, ref Vector3 v, float dt, HashSet<(Object, Object)> nowTouching)
        {
            float m = Math.Max(rb.mass, 1e-4f);
            bool rested = false;
            for (int pass = 0; pass < 2; pass++)
            {
                bool onGround = false;
                Vector3 groundVel = Vector3.zero;
                foreach (Box mine in boxes)
                {
                    if (mine.rb != rb || mine.trigger) continue;
                    Place(mine);
                    foreach (Box other in boxes)
                    {
                        if (!Blocks(other, rb)) continue;
                        // within a hair counts as still touching, so a contact is entered once
                        if (!Overlap(mine, other, out Vector3 n, out float depth, 0.05f)) continue;
                        Rigidbody orb = other.rb;
                        bool dynamicOther = orb != null && !orb.isKinematic;
                        Vector3 ov = orb != null ? orb.SurfaceVelocity : Vector3.zero;
                        var key = ((Object)mine.col, (Object)other.col);
                        var back = ((Object)other.col, (Object)mine.col);
                        if (!nowTouching.Contains(key) && !nowTouching.Contains(back))
                        {
                            nowTouching.Add(key);
                            if (!touching.Contains(key) && !touching.Contains(back)) Collided(rb, mine, other, v - ov);
                        }
                        if (depth <= 0f) continue;
                        float rise = Top(other) - Bottom(mine);
                        Vector3 push;
                        // A body meeting a ledge at most StepHeight above its bottom is lifted
                        // onto it; Unity rigidbodies get no such step-up.
                        if (rise > 0f && rise <= StepHeight && mine.c.y > other.c.y)
                        {
                            push = Vector3.up * rise;
                            n = Vector3.up;
                            onGround = true;
                            groundVel = ov;
                        }
                        else push = n * depth;
                        float share = dynamicOther ? orb.mass / (orb.mass + m) : 1f;
                        rb.transform.position = rb.transform.position + push * share;
                        if (dynamicOther) orb.transform.position = orb.transform.position - push * (1f - share);
                        float vn = Vector3.Dot(v - ov, n);
                        if (vn < 0f)
                        {
                            if (dynamicOther)
                            {
                                float j = -vn / (1f / m + 1f / orb.mass);
                                v += n * (j / m);
                                orb.velocity = orb.velocity - n * (j / orb.mass);
                            }
                            else v -= n * vn;
                        }
                        Place(mine);
                    }
                }
                if (onGround && pass == 0)
                {
                    // sliding on the ground slows down
                    Vector3 rel = v - groundVel;
                    Vector3 flat = new Vector3(rel.x, 0f, rel.z);
                    // Sliding friction is this fixed GroundFriction times gravity, with no physic
                    // materials involved, whereas Unity combines the friction of both colliders'
                    // materials.
                    float sp = flat.magnitude, dv = GroundFriction * gravity.magnitude * dt;
                    v -= sp > dv ? flat * (dv / sp) : flat;
                    rested = true;
                }
            }
            return rested;
        }

        static void Collided(Rigidbody rb, Box mine, Box other, Vector3 relativeVelocity)
        {
            Vector3 point = ClosestPoint(other, mine.c);
            GameObject otherGo = other.rb != null ? other.rb.gameObject : other.col.gameObject;
            messages.Add((rb.gameObject, "OnCollisionEnter", new Collision { _gameObject = other.col.gameObject,
                _relativeVelocity = relativeVelocity, _contacts = new[] { new ContactPoint { _point = point } } }));
            messages.Add((otherGo, "OnCollisionEnter", new Collision { _gameObject = mine.col.gameObject,
                _relativeVelocity = -relativeVelocity, _contacts = new[] { new ContactPoint { _point = point } } }));
        }

        // ---- triggers ----

        static void Triggers()
        {
            var now = new HashSet<(Object, Object)>();
            foreach (Rigidbody rb in bodies)
            {
                foreach (Box b in boxes)
                    if (b.rb == rb && !b.trigger) Place(b);
                foreach (Box trig in boxes)
                {
                    if (!trig.trigger || trig.rb == rb) continue;
                    Collider inside = null;
                    foreach (Box b in boxes)
                        if (b.rb == rb && !b.trigger && Overlap(b, trig, out _, out _)) { inside = b.col; break; }
                    if (inside == null)
                        foreach (WheelCollider wc in wheels)
                        {
                            if (wc.attachedRigidbody != rb) continue;
                            wc.GetWorldPose(out Vector3 p, out _);
                            Vector3 d = p - ClosestPoint(trig, p);
                            if (d.sqrMagnitude <= wc.radius * wc.radius) { inside = wc; break; }
                        }
                    if (inside == null) continue;
                    var key = ((Object)rb, (Object)trig.col);
                    now.Add(key);
                    if (inTriggers.Contains(key)) continue;
                    messages.Add((rb.gameObject, "OnTriggerEnter", trig.col));
                    if (trig.col.gameObject != rb.gameObject) messages.Add((trig.col.gameObject, "OnTriggerEnter", inside));
                }
            }
            inTriggers = now;
        }

        // ---- geometry ----

        static float Top(Box b) => b.c.y + Math.Abs(b.ax[0].y) * b.h.x + Math.Abs(b.ax[1].y) * b.h.y + Math.Abs(b.ax[2].y) * b.h.z;
        static float Bottom(Box b) => 2f * b.c.y - Top(b);

        static Vector3 ClosestPoint(Box b, Vector3 p)
        {
            Vector3 d = p - b.c, r = b.c;
            for (int i = 0; i < 3; i++)
                r += b.ax[i] * Mathf.Clamp(Vector3.Dot(d, b.ax[i]), -b.h[i], b.h[i]);
            return r;
        }

        // Separating axis test; n is the way to push a out of b, depth how far.
        static bool Overlap(Box a, Box b, out Vector3 n, out float depth, float margin = 0f)
        {
            n = Vector3.up; depth = float.MaxValue;
            Vector3 d = b.c - a.c;
            for (int i = 0; i < 15; i++)
            {
                Vector3 axis = i < 3 ? a.ax[i] : i < 6 ? b.ax[i - 3] : Vector3.Cross(a.ax[(i - 6) / 3], b.ax[(i - 6) % 3]);
                float len = axis.magnitude;
                if (len < 1e-4f) continue;
                axis = axis * (1f / len);
                float ra = 0f, rb = 0f;
                for (int k = 0; k < 3; k++)
                {
                    ra += a.h[k] * Math.Abs(Vector3.Dot(a.ax[k], axis));
                    rb += b.h[k] * Math.Abs(Vector3.Dot(b.ax[k], axis));
                }
                float dist = Vector3.Dot(d, axis);
                float o = ra + rb - Math.Abs(dist);
                if (o + margin <= 0f) return false;
                // edge axes only when clearly better than a face
                if ((i < 6 ? o : o * 1.05f) < depth) { depth = o; n = dist > 0f ? -axis : axis; }
            }
            return true;
        }

        // Ray against a box; a ray starting inside hits at 0 when inside is allowed.
        static bool RayBox(Vector3 origin, Vector3 dir, Box b, bool inside, out float dist)
        {
            dist = 0f;
            float tmin = float.MinValue, tmax = float.MaxValue;
            Vector3 o = origin - b.c;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(b.ax[i], o), f = Vector3.Dot(b.ax[i], dir);
                if (Math.Abs(f) < 1e-8f)
                {
                    if (Math.Abs(e) > b.h[i]) return false;
                    continue;
                }
                float t1 = (-b.h[i] - e) / f, t2 = (b.h[i] - e) / f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            if (tmin < 0f) { if (!inside) return false; tmin = 0f; }
            dist = tmin;
            return true;
        }

        // ---- raycasts ----

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -1);

        // A ray from a camera (a click) hits Input.clickTarget when that object is clickable through
        // the camera's culling mask and the layer mask; other rays are cast against the box colliders.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // On either path only hitInfo.collider is set; point, normal and distance keep their
            // defaults, whereas Unity fills them for every hit.
            hitInfo = new RaycastHit();
            if (ray.camera != null)
            {
                GameObject go = Input.clickTarget;
                if (go == null || !go.activeInHierarchy) return false;
                int bit = 1 << go.layer;
                if ((ray.camera.cullingMask & bit) == 0 || (layerMask & bit) == 0) return false;
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled)
                    {
                        hitInfo.collider = col;
                        return true;
                    }
                }
                return false;
            }
            Collect();
            bool found = false;
            float best = maxDistance;
            foreach (Box b in boxes)
            {
                // The one-argument overload passes -1, so it also hits objects on the Ignore
                // Raycast layer, which Unity's default raycast mask leaves out.
                if ((layerMask & (1 << b.col.gameObject.layer)) == 0) continue;
                if (RayBox(ray.origin, ray.direction, b, false, out float d) && d <= best)
                {
                    best = d; found = true;
                    hitInfo.collider = b.col;
                }
            }
            return found;
        }
    }
}
